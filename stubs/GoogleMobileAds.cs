// Stand-in for the Google Mobile Ads (AdMob) SDK (GoogleMobileAds.Api), a plain ad service: every load fills,
// a banner and an interstitial print that they show, and a rewarded video that is shown is watched to the end
// (OnAdRewarded, then OnAdClosed). A shown ad must be loaded again. It raises no failures.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public static class MobileAds {
		public static void Initialize (string appId) {
			Debug.Log ("AdMob: initialized with " + appId);
		}
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
	}

	public class Reward : EventArgs {
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public enum AdPosition {
		Bottom
	}

	public class BannerView {
		string adUnitId;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			Debug.Log ("AdMob: banner " + adUnitId + " shown");
		}
	}

	public class InterstitialAd {
		string adUnitId;
		bool loaded;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			loaded = true;
			Debug.Log ("AdMob: interstitial " + adUnitId + " loaded");
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			if (loaded) {
				loaded = false;
				Debug.Log ("AdMob: interstitial " + adUnitId + " shown");
			}
		}

		public void Destroy () {
			loaded = false;
		}
	}

	public class RewardBasedVideoAd {
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd ();
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public void LoadAd (AdRequest request, string adUnitId) {
			loaded = true;
			Debug.Log ("AdMob: rewarded video " + adUnitId + " loaded");
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			if (loaded) {
				loaded = false;
				Debug.Log ("AdMob: rewarded video shown and watched");
				if (OnAdRewarded != null) {
					OnAdRewarded (this, new Reward ());
				}
				if (OnAdClosed != null) {
					OnAdClosed (this, EventArgs.Empty);
				}
			}
		}
	}
}
