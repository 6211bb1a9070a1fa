// Stand-in for the AppLovin SDK's Unity plug-in (class AppLovin), a plain ad service: preloads fill and shows
// print. Its events reach the game only as the SDK sends them: a message "onAppLovinEventReceived" to the
// object named "ApplovinListener" (the example's "applovin EVENT" command sends one).
using UnityEngine;

public static class AppLovin {
	static string sdkKey;
	static bool interstitial, rewarded;

	public static void SetSdkKey (string key) {
		sdkKey = key;
	}

	// A new SDK session: nothing is preloaded yet.
	public static void InitializeSdk () {
		interstitial = false;
		rewarded = false;
		Debug.Log ("AppLovin: initialized with " + sdkKey);
	}

	public static void SetUnityAdListener (string gameObjectName) {
		Debug.Log ("AppLovin: events go to " + gameObjectName);
	}

	public static void ShowAd (float x, float y) {
		Debug.Log ("AppLovin: banner shown");
	}

	public static void PreloadInterstitial () {
		interstitial = true;
		Debug.Log ("AppLovin: interstitial preloaded");
	}

	public static bool HasPreloadedInterstitial () {
		return interstitial;
	}

	public static void ShowInterstitial () {
		if (interstitial) {
			interstitial = false;
			Debug.Log ("AppLovin: interstitial shown");
		}
	}

	public static void LoadRewardedInterstitial () {
		rewarded = true;
		Debug.Log ("AppLovin: rewarded video loaded");
	}

	public static bool IsIncentInterstitialReady () {
		return rewarded;
	}

	public static void ShowRewardedInterstitial () {
		if (rewarded) {
			rewarded = false;
			Debug.Log ("AppLovin: rewarded video shown");
		}
	}
}
