/*
 * A three-reel slot machine with a persisted credit balance, bets of 1 to 3, a bonus wheel, a
 * double-or-nothing scene and a rewarded-video win doubler, plus ad, leaderboard, rating and
 * notification hooks. A spin starts in spinReel, which loops all reels through resetReel, while
 * pickReelStops picks a stop for each reel 0.3 s apart. setReel lands each reel, the third reel's
 * landing (or a fast spin) calls payout, and countWin counts the win into the balance and then
 * re-enables the buttons or starts the next auto-spin. The reel stops, the bet, the last win and
 * the balance are fields shared by this whole chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using GoogleMobileAds.Api;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Reel positions are local y values in steps of 50; getSymbolId turns a resting y into a symbol
/// id, and payout prices the three ids against betMoney.
/// </summary>
public class gameOne : MonoBehaviour {
	// Reel references
	public GameObject reel1, reel2, reel3;
	/// <summary>
	/// Target stop y for each reel, with -200 as the "still spinning" marker read by resetReel.
	/// </summary>
	float reel1End = -200;
	float reel2End = -200;
	float reel3End = -200;

	//Button & text
	public Button spinbtn, spinStopButton;
	public Button betOne, betMax;
	public Button watchBtn;
	public Text betText;
	/// <summary>
	/// The bet is always 1, 2 or 3: betOneCredit cycles it and betMaxCredit sets it to 3.
	/// </summary>
	private float betMoney = 1;
	/// <summary>
	/// Win of the last spin, kept after payout so that openMiniGame can stake it and Update can
	/// take it back out of the balance.
	/// </summary>
	private float winMoney;
	/// <summary>
	/// Value shown while countWin counts up; spinReel resets it to 0, so each count starts from
	/// there.
	/// </summary>
	private float winMoneyAnim;
	public Text winText;
	public Text credit;

	//Sound
	public AudioSource spinSnd;
	public AudioSource reelStopSnd;
	public AudioSource winSnd;
	public AudioSource winEndSnd;
	public AudioSource landSound;

	//Wheel
	public GameObject spinWheelGame, leaderBlack;
	public GameObject spinWheelPop;
	public Text spinWin;

	//bet beeps
	public Image reel1Beep, reel2Beep, reel3Beep;

	//fastSpin
	public AudioSource fastSpinSnd;

	//video counter
	public GameObject videoTimer;
	public Text timeLeftText;

	//bottom win container animation
	public GameObject winAnimContainer;
	public Animator winBoxAnimation;
	public Image fastBeep;

	//Admob & Applovin
	BannerView bannerView;
	RewardBasedVideoAd rewardBasedVideo;
	InterstitialAd interstitial;

	/// <summary>
	/// Credits, loaded from PlayerPrefs "score" with 5000 on first run and saved back after each
	/// counted win.
	/// </summary>
	float balance;
	string adId;
	/// <summary>
	/// Wheel prize waiting in the pop-up until removeSpinPop pays it.
	/// </summary>
	int spinBonus;

	//anim
	private Sprite[] anim = new Sprite[6];
	public Sprite anim1, anim2, anim3, anim4, anim5, anim6;
	public GameObject animationSet1, animationSet2, animationSet3;
	public Image winAnim1, winAnim2, winAnim3;

	/// <summary>
	/// True while a long press keeps spinning; countWin starts the next spin itself instead of
	/// re-enabling the buttons.
	/// </summary>
	private bool autoSpin;
	Coroutine spinCoroutine;

	/// <summary>
	/// Both flags must be set before Update starts the reward countdown; either the AdMob handlers
	/// or the public AppLovin callbacks can set them.
	/// </summary>
	private bool videoRewarded;
	private bool videoClosed;

	/// <summary>
	/// Seconds left of the reward period; while above 0, payout doubles every win.
	/// </summary>
	private float timeLeft;
	/// <summary>
	/// Counts wheel collections so that removeSpinPop alternates between loading and showing an
	/// interstitial.
	/// </summary>
	private float wheelCount;

	public Button DONButton;

	public Text logs;

	string leaderboardID = string.Empty;

	bool isLeaderboardOpened;

	/// <summary>
	/// Start runs after Awake, so the sprite table and hidden win sets are ready before any spin.
	/// The three reel beeps and the fast-spin beep start at alpha 0 and are only flashed by DOFade
	/// later.
	/// </summary>
	void Start () {

		string appId = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize (appId);
	
		AppLovin.SetSdkKey ("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.InitializeSdk ();
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

		betText.text = "1";

		winBoxAnimation.speed = 0;

		balance = PlayerPrefs.GetFloat ("score", 5000);

		credit.text = string.Format ("{0:n0}", balance);

		Application.RequestAdvertisingIdentifierAsync (delegate(string advertisingId, bool trackingEnabled, string error) {
			adId = advertisingId;
		});

		reel1Beep.color = new Color (reel1Beep.color.r, reel1Beep.color.g, reel1Beep.color.b, 0);
		reel2Beep.color = new Color (reel2Beep.color.r, reel2Beep.color.g, reel2Beep.color.b, 0);
		reel3Beep.color = new Color (reel3Beep.color.r, reel3Beep.color.g, reel3Beep.color.b, 0);

		fastBeep.color = new Color (fastBeep.color.r, fastBeep.color.g, fastBeep.color.b, 0);

		spinStopButton.gameObject.SetActive (false);

		if (!Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.Init ();
		}

		loadVideo ();

		//push notif	
		NativeToolkit.ClearAllLocalNotifications();
		NativeToolkit.ScheduleLocalNotification("Diamond Double", "Play diamond double slots, you may hit a jackpot",34,60, "default_sound", false, "app_icon", "app_icon");

		RequestBanner ();

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder ().Build ();

		PlayGamesPlatform.InitializeInstance (config);

		PlayGamesPlatform.Activate ();

		//authenticate google user
		PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);
	}

	/// <summary>
	/// The screen is kept awake, and the six win sprites are put in an array so that a symbol id
	/// from 0 to 5 indexes its sprite directly.
	/// </summary>
	void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		animationSet1.SetActive (false);
		animationSet2.SetActive (false);
		animationSet3.SetActive (false);

		anim [0] = anim1;
		anim [1] = anim2;
		anim [2] = anim3;
		anim [3] = anim4;
		anim [4] = anim5;
		anim [5] = anim6;
	}

	// Update is called once per frame
	void Update () {
		// Back or Escape opens the rate dialog, and its answer goes to appRated.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			NativeToolkit.RateApp ("Rate Double Diamond", "Please rate or review Double Diamond in Google play to let us know what new features to add", "Rate", "Later", "Exit", string.Empty, appRated);
		}

		// A reward counts only once the video was both rewarded and closed. The flags are cleared
		// here so that the 60 s countdown starts once per video, and a new video is loaded for the
		// next watch.
		if(videoRewarded == true && videoClosed == true) 
		{
			loadVideo ();

			videoTimer.SetActive (true);

			videoClosed = false;
			videoRewarded = false;

			StartCoroutine (StartCountdown (60.0f));
			timeLeft = 60;

			timeLeftText.text = "60 Sec";
		}

		// doubleBonusWon at 0 or more is read as the result of the double-or-nothing scene; -1
		// means nothing to handle. The staked winMoney was already credited by countWin, so it is
		// removed first, and countWin then credits the result. For example, with balance 1000
		// after a win of 40 and a result of 80, the balance becomes 960 + 80 = 1040; with a result
		// of 0 it becomes 960.
		if(manager.doubleBonusWon >= 0) {

			balance -= winMoney;

			credit.text = balance + "";

			PlayerPrefs.SetFloat ("score", balance);
			SceneManager.UnloadSceneAsync("doubleOrNothing");

			StartCoroutine (countWin(manager.doubleBonusWon));

			DONButton.gameObject.SetActive (false);

			if (manager.doubleBonusWon > 0) {
				winBoxAnimation.Play ("winBoxAnim", -1, 0f);
				winBoxAnimation.speed = 2;
				winSnd.Play ();
			}

			// Setting -1 again stops the result from being paid on the next frame.
			manager.doubleBonusWon = -1;
		}
	}

	void OnApplicationFocus(bool focusStatus) {
		if(isLeaderboardOpened && focusStatus == true) {
			isLeaderboardOpened = false;
			removeLeaderBoard ();
		}
	}

	void signIn(){
		PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
	}

	public void SignInCallback(bool success) {
		if (success) {
			Debug.Log("(Lollygagger) Signed in!");
		} else {
			Debug.Log("(Lollygagger) Sign-in failed...");
		}
	}

	void appRated(string result) {
		Debug.Log (result);

		// Only a result of "0" closes the app; any other answer is just logged.
		if (result == "0") {
			Application.Quit();
		}	
	}

	/// <summary>
	/// Counts down once per scaled second and updates the label. When it reaches 0, it hides the
	/// timer and re-enables the watch button that showVideo disabled.
	/// </summary>
	public IEnumerator StartCountdown(float countdownValue)
	{
		timeLeft = countdownValue;

		while (timeLeft > 0)
		{
			yield return new WaitForSeconds(1.0f);

			timeLeft--;
			timeLeftText.text = timeLeft +" Sec";

			if (timeLeft <= 0) {
				videoTimer.SetActive (false);
				watchBtn.interactable = true;
			}
		}
	}

	public void RequestBanner ()
	{
		showAdmobBanner ();
	}

	//BANNER
	void showAdmobBanner () {
		// Banner ads try AdMob first; a failed load falls back to the AppLovin banner, and
		// applovinBannerFailed goes back to AdMob.
		string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
		bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		bannerView.LoadAd(request);

		bannerView.OnAdFailedToLoad += BannerView_OnAdFailedToLoad;
	}

	public void BannerView_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
		showApplovinBanner ();
	}

	public void applovinInterFailed() {
		loadAdmobInter ();
	}

	public void applovinBannerFailed() {
		showAdmobBanner ();
	}

	public void applovinVideoFailed() {
		loadAdmobVideo ();
	}

	public void rewardApproved() {
		videoRewarded = true;
		Debug.Log ("rewardingame");
	}

	public void applovinVideoClosed() {
		videoClosed = true;
		Debug.Log ("applovinAdClosed");
	}

	void showApplovinInter() {
		if (AppLovin.HasPreloadedInterstitial ()) {
			AppLovin.ShowInterstitial ();
		}
	}

	void showApplovinBanner() {
		AppLovin.ShowAd (-10000f, -50000f);
	}

	void loadInter() {
		loadAdmobInter ();
	}

	/// <summary>
	/// Interstitials follow the same fallback: AdMob first, then HandleOnInterAdFailed preloads an
	/// AppLovin one.
	/// </summary>
	void loadAdmobInter() {
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

		// The previous interstitial is released before a new one takes its place.
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd(adUnitId);

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// Load the interstitial with the request.
		interstitial.LoadAd(request);
		interstitial.OnAdFailedToLoad += HandleOnInterAdFailed;
	}

	public void HandleOnInterAdFailed(object sender, AdFailedToLoadEventArgs args){ 
		loadApplovinInter ();
	}

	void loadApplovinInter() {
		AppLovin.PreloadInterstitial ();
		AppLovin.SetUnityAdListener ("ApplovinListener");
	}

	/// <summary>
	/// Shows whichever interstitial is ready, AdMob first. If neither is ready, it starts loading
	/// both so that a later call can show one.
	/// </summary>
	private void showInter() {
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else if (AppLovin.HasPreloadedInterstitial ()) {
			AppLovin.ShowInterstitial ();
		} else {
			loadInter ();
			AppLovin.PreloadInterstitial ();
		}
	}

	private void loadVideo() {
		loadAdmobVideo ();
	}
		
	private void loadAdmobVideo() {
		string adUnitId = "YOUR_ADMOB_REWARDED_UNIT_ID";

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// A failed AdMob video load falls back to loading an AppLovin rewarded video.
		rewardBasedVideo.LoadAd(request, adUnitId);


		// The video is a singleton that keeps its handlers, so the old one is taken off first.
		rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args){ 
		loadApplovinVideo ();
	}

	void loadApplovinVideo() {
		AppLovin.LoadRewardedInterstitial ();
		AppLovin.SetUnityAdListener ("ApplovinListener");
	}

	/// <summary>
	/// Only the AdMob path disables the watch button here; StartCountdown re-enables it when the
	/// reward period ends. If no video is ready, both networks are asked to load and nothing is
	/// shown.
	/// </summary>
	public void showVideo() {
		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
			watchBtn.interactable = false;
		}
		else if (AppLovin.IsIncentInterstitialReady()) // Check if rewarded video is ready
		{
			AppLovin.ShowRewardedInterstitial (); // Show rewarded video
			AppLovin.SetUnityAdListener( "ApplovinListener");
		} else {
			loadApplovinVideo ();
			loadAdmobVideo ();
		}
	}

	public void showAdmobVideo() {

	}
		
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		videoRewarded = true;
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		videoClosed = true;
	}

	public void betMaxCredit(){
		betMoney = 3;
		betText.text = betMoney + "";
	}

	/// <summary>
	/// Cycles 1 → 2 → 3 → 1.
	/// </summary>
	public void betOneCredit(){
		
		if (betMoney < 3) {
			betMoney++;
		} else {			
			betMoney = 1;
		}
		betText.text = betMoney + "";
	}

	/// <summary>
	/// A press arms the long-press timer. Releasing within 1.5 s stops it and spins once, while
	/// holding longer switches to auto-spin.
	/// </summary>
	public void spinButtonPressed() {
		if (spinbtn.interactable) {
			spinCoroutine = StartCoroutine (longPressTimer ());
		}
	}

	/// <summary>
	/// After a long press has fired, autoSpin is true, so the release does nothing more; spinbtn is
	/// also non-interactable once spinReel has run.
	/// </summary>
	public void spinButtonReleased() {
		if (autoSpin == false && spinbtn.interactable) {
			StopCoroutine (spinCoroutine);
			spinReel ();
		}
	}

	/// <summary>
	/// Real time is used, so the 1.5 s hold does not depend on Time.timeScale.
	/// </summary>
	IEnumerator longPressTimer(){
		yield return new WaitForSecondsRealtime (1.5f);
		autoSpin = true;
		spinReel ();
		spinStopButton.gameObject.SetActive (true);
		spinbtn.gameObject.SetActive (false);
	}


	/// <summary>
	/// Takes the bet, locks the bet and spin buttons until countWin finishes, hides old win
	/// highlights and sets every reel spinning. pickReelStops then supplies the stops while the
	/// reels loop.
	/// </summary>
	public void spinReel() {
		// A bet above the credit is not taken: auto-spin stops and the buttons stay usable.
		if (balance < betMoney) {
			stopAutoSpin ();
			spinbtn.interactable = true;
			betOne.interactable = true;
			betMax.interactable = true;
			return;
		}

		// Any earlier wheel prize is dropped once a new spin starts.
		spinBonus = 0;

		balance -= betMoney;

		credit.text = string.Format ("{0:n0}", balance);

		winMoney = 0;
		winMoneyAnim = 0;

		winText.text = string.Format ("{0:n0}", winMoneyAnim);
		spinbtn.interactable = false;
		betOne.interactable = false;
		betMax.interactable = false;

		animationSet1.SetActive (false);
		animationSet2.SetActive (false);
		animationSet3.SetActive (false);

		// -200 means "no stop picked yet" and keeps resetReel looping the reel. Every stop
		// pickReelStops can produce differs from -200.
		reel1End = -200;
		reel2End = -200;
		reel3End = -200;

		resetReel (reel1);
		resetReel (reel2);
		resetReel (reel3);

		StartCoroutine (pickReelStops ());

		spinSnd.Play();

		DONButton.gameObject.SetActive (false);
	}

	/// <summary>
	/// A pass covers 622 units (422 to -200), which at 1750 units per second takes about 0.36 s.
	/// </summary>
	void resetReel(GameObject reel) {
		// Each pass starts at y 422 and scrolls down to -200 at 1750 units per second, then
		// restarts until pickReelStops assigns a stop.
		reel.transform.localPosition = new Vector3 (reel.transform.localPosition.x, 422, 0);

		// Once pickReelStops has set a stop, the next resetReel call, at the latest when the
		// current pass completes, hands the reel to setReel instead of looping again.
		if (reel == reel1 && reel1End == -200) {
			reel.transform.DOLocalMoveY (-200, 1750, false).SetSpeedBased().SetEase (Ease.Linear).OnComplete (() => {
				resetReel (reel1);
			});
		} else if(reel == reel1 && reel1End != -200){
			setReel (reel1);
		}

		if (reel == reel2 && reel2End == -200) {
			reel.transform.DOLocalMoveY (-200, 1750, false).SetSpeedBased().SetEase (Ease.Linear).OnComplete (() => {
				resetReel (reel2);
			});
		} else if(reel == reel2 && reel2End != -200){
			setReel (reel2);
		}

		if (reel == reel3 && reel3End == -200) {
			reel.transform.DOLocalMoveY (-200, 1750, false).SetSpeedBased().SetEase (Ease.Linear).OnComplete (() => {
				resetReel (reel3);
			});
		} else if(reel == reel3 && reel3End != -200){
			setReel (reel3);
		}
	}

	/// <summary>
	/// Each reel is placed 10 units below its stop and snapped up over 0.2 s. A stop of -28 (symbol
	/// 0) flashes that reel's beep and plays the landing sound instead of the plain stop sound.
	/// </summary>
	void setReel(GameObject reel) {
		if (reel == reel1) {
			reel.transform.localPosition = new Vector3 (reel.transform.localPosition.x, reel1End - 10, 0);

			reel.transform.DOLocalMoveY (reel1End, 0.2f, true);

			if (reel1End == -28) {
				reel1Beep.DOFade (1, 0.15f).SetLoops (2, LoopType.Yoyo);
				landSound.Play ();

			} else {
				reelStopSnd.Play ();
			}

		} else if (reel == reel2) {
			reel.transform.localPosition = new Vector3 (reel.transform.localPosition.x, reel2End - 10, 0);

			reel.transform.DOLocalMoveY (reel2End, 0.2f, true);

			if (reel2End == -28) {
				reel2Beep.DOFade (1, 0.15f).SetLoops (2, LoopType.Yoyo);
				landSound.Play ();
			} else {
				reelStopSnd.Play ();
			}

		} else if(reel == reel3) {
			// The third reel ends the spin sound and, unless a fast spin takes over, calls payout
			// when its landing tween completes.
			spinSnd.Stop();
			reel.transform.localPosition = new Vector3 (reel.transform.localPosition.x, reel3End - 10, 0);

			// When reels 1 and 2 match on one of these stops, reel 3 gets the long fast spin
			// before landing; finishFastSpin then calls payout in place of the return.
			if (reel1End == reel2End) {
				if (reel1End == -28 || reel1End == 372 || reel1End == 472) {
					doFastSpin ();
					return;
				}
			} 

			reel.transform.DOLocalMoveY (reel3End, 0.2f, true).OnComplete(payout);

			if (reel3End == -28) {
				reel3Beep.DOFade (1, 0.15f).SetLoops (2, LoopType.Yoyo);
				landSound.Play ();
			} else {
				reelStopSnd.Play ();
			}
		}
	}

	void doFastSpin () {
		fastSpinSnd.Play ();
		fastBeep.DOFade (1, 0.3f).SetLoops (12, LoopType.Yoyo).SetEase (Ease.Linear);

		reel3.transform.localPosition = new Vector3 (reel3.transform.localPosition.x, 422, 0);

		// Fifteen passes of 622 units at 2500 units per second take about 3.7 s, close to the 12 ×
		// 0.3 s = 3.6 s of beep fades.
		reel3.transform.DOLocalMoveY (-200, 2500, false).SetLoops(15, LoopType.Restart).SetSpeedBased().SetEase (Ease.Linear).OnComplete(finishFastSpin);
	}

	/// <summary>
	/// Lands reel 3 on the stop pickReelStops already chose, in the same way setReel does.
	/// </summary>
	void finishFastSpin() {
		reel3.transform.localPosition = new Vector3 (reel3.transform.localPosition.x, reel3End - 10, 0);

		reel3.transform.DOLocalMoveY (reel3End, 0.2f, true).OnComplete(payout);
	}

	/// <summary>
	/// Stops come in 0.3 s apart, reel 1 first. Each stop is -128 + 50k.
	/// </summary>
	IEnumerator pickReelStops() {

		yield return new WaitForSecondsRealtime (.3f);
		// The int overload of Random.Range excludes 12, so k is 0–11 and the stops run -128, -78,
		// …, 422.
		float randomReelPos1 = Random.Range (0, 12);
		reel1End = (-128 + (randomReelPos1 * 50));
		DOTween.Kill (reel1, true);

		yield return new WaitForSecondsRealtime (.3f);
		float randomReelPos2 = Random.Range (0, 12);
		reel2End = (-128 + (randomReelPos2 * 50));
		DOTween.Kill (reel2, true);

		yield return new WaitForSecondsRealtime (.3f);
		float randomReelPos3;

		// randVal is an int from 0 to 99, so 3% of spins land reel 3 on 172 (the wheel symbol on
		// that reel). Values 3–49 give k 0–4 (-128 to 72) and 50–99 give k 7–11 (222 to 422); k 5
		// and 6 are never used for reel 3.
		float randVal = Random.Range (0, 100);

		if (randVal < 3) {
			reel3End = 172;
		} else {
			if (randVal >= 3 && randVal < 50) {
				randomReelPos3 = Random.Range (0, 5);
				reel3End = (-128 + (randomReelPos3 * 50));
			} else {
				randomReelPos3 = Random.Range (7, 12);
				reel3End = (-128 + (randomReelPos3 * 50));
			}
		}
		DOTween.Kill (reel3, true);
	}

	/// <summary>
	/// Returns -1 for any stop not listed, for example -78 or 22; payout pays nothing for it and
	/// animateReels skips it. Position 172 is symbol 1 on reels 1 and 2 but 6 on reel 3.
	/// </summary>
	int getSymbolId(float position, float reelNum) {
		int id = -1;

		if (position == -28) {
			id = 0;
		} 

		if (position == -128) {
			id = 1;
		} 

		if (position == 172) {
			if (reelNum == 3) {
				id = 6;
			} else {
				id = 1;
			}
		} 

		if (position == 272) {
			id = 2;
		} 

		if (position == 472) {
			id = 3;
		} 

		if (position == 372) {
			id = 4;
		}

		if (position == 72) {
			id = 5;
		} 

		return id;
	}

	/// <summary>
	/// In the conditions below, &amp;&amp; binds tighter than ||, so each line reads as a list of
	/// reel pairs or single reels.
	/// </summary>
	void payout() {
		
		int spin1;
		int spin2;
		int spin3;

		spin1 = getSymbolId (reel1End, 1);
		spin2 = getSymbolId (reel2End, 2);
		spin3 = getSymbolId (reel3End, 3);

		// Symbol 6 on reel 3 opens the wheel, even if the line pays nothing.
		if (spin3 == 6) {
			activateSpinWheel ();
		}

		// Three of a kind pays the symbol's rate times the bet. Three -1 ids match here too, but
		// they pay 0.
		if (spin1 == spin2 && spin2 == spin3) {


			// Three symbol-0s pay 800 per credit, except a bet of 3, which pays 250000. A bet of 2
			// pays 1600.
			if (spin1 == 0) {
				if(betMoney == 3) {
					winMoney = 250000;
				} else {
					winMoney = betMoney * 800;	
				}
			} else if(spin1 == 1) {					
				winMoney = betMoney * 10;	
			} else if(spin1 == 2) {				
				winMoney = betMoney * 25;	
			} else if(spin1 == 3) {					
				winMoney = betMoney * 40;	
			} else if(spin1 == 4) {				
				winMoney = betMoney * 80;	
			} else if(spin1 == 5) {				
				winMoney = betMoney * 5;	
			}
		} else if (spin1 == 0 && spin2 == 0 || spin2 == 0 && spin3 == 0 || spin3 == 0 && spin1 == 0) {
			// Two symbol-0s pay 4× the rate of the third reel's symbol. The branches check ids 4,
			// 1, 2, 3, 5 in that order; with bet 1 and ids 0, 0, 4, that is 1 × 80 × 4 = 320.
			if (spin1 == 4 || spin2 == 4 || spin3 == 4) {
				winMoney = betMoney * 80 * 4;
			} else if(spin1 == 1 || spin2 == 1 || spin3 == 1) {	
				winMoney = betMoney * 10 * 4;	
			} else if(spin1 == 2 || spin2 == 2 || spin3 == 2) {
				winMoney = betMoney * 25 * 4;	
			} else if(spin1 == 3 || spin2 == 3 || spin3 == 3) {	
				winMoney = betMoney * 40 * 4;	
			} else if(spin1 == 5 || spin2 == 5 || spin3 == 5) {	
				winMoney = betMoney * 5 * 4;	
			}
		} else if (spin1 == 0 || spin2 == 0 || spin3 == 0) {
			// A single symbol-0 doubles a pair among the other two reels: ids 0, 2, 2 at bet 1 pay
			// 50.
			if (spin1 == 4 && spin2 == 4 || spin2 == 4 && spin3 == 4 || spin3 == 4 && spin1 == 4) {
				winMoney = betMoney * 80 * 2;
			} else if(spin1 == 1 && spin2 == 1 || spin2 == 1 && spin3 == 1 || spin3 == 1 && spin1 == 1) {	
				winMoney = betMoney * 10 * 2;	
			} else if(spin1 == 2 && spin2 == 2 || spin2 == 2 && spin3 == 2 || spin3 == 2 && spin1 == 2) {	
				winMoney = betMoney * 25 * 2;	
			} else if(spin1 == 3 && spin2 == 3 || spin2 == 3 && spin3 == 3 || spin3 == 3 && spin1 == 3) {	
				winMoney = betMoney * 40 * 2;	
			} else if(spin1 == 5 && spin2 == 5 || spin2 == 5 && spin3 == 5 || spin3 == 5 && spin1 == 5) {
				winMoney = betMoney * 5 * 2;	

			} else if ((spin1 == 1 || spin1 == 2 || spin1 == 3) && (spin2 == 1 || spin2 == 2 || spin2 == 3) || (spin2 == 1 || spin2 == 2 || spin2 == 3) && (spin3 == 1 || spin3 == 2 || spin3 == 3) || ((spin3 == 1 || spin3 == 2 || spin3 == 3) && (spin1 == 1 || spin1 == 2 || spin1 == 3))) {
				winMoney = betMoney * 5 * 2;	
			} else if (spin1 == 5 || spin2 == 5 || spin3 == 5) {
				winMoney = betMoney * 2 * 2;	
			} 
		} else {
			// With no symbol-0, three reels all showing ids 1–3 pay 5 per credit; the repeated
			// checks only test reels 1, 2 and 3 again. Otherwise two 5s pay 2 and one 5 pays 1 per
			// credit.
			if ((spin1 == 1 || spin1 == 2 || spin1 == 3) && (spin2 == 1 || spin2 == 2 || spin2 == 3) && (spin2 == 1 || spin2 == 2 || spin2 == 3) && (spin3 == 1 || spin3 == 2 || spin3 == 3) && (spin3 == 1 || spin3 == 2 || spin3 == 3) && (spin1 == 1 || spin1 == 2 || spin1 == 3)) {
				winMoney = betMoney * 5;
			} else if (spin1 == 5 && spin2 == 5 || spin2 == 5 && spin3 == 5 || spin3 == 5 && spin1 == 5) {
				winMoney = betMoney * 2;
			} else if (spin1 == 5 || spin2 == 5 || spin3 == 5) {	
				winMoney = betMoney * 1;
			}
		}
			
		// During the video reward period, every win is doubled.
		if (timeLeft > 0) {
			winMoney += winMoney;
		}


		// countWin runs even for a win of 0, because it is what re-enables the buttons or starts
		// the next auto-spin.
		StartCoroutine (countWin (winMoney));

		if (winMoney > 0) {
			winBoxAnimation.Play ("winBoxAnim", -1, 0f);
			winBoxAnimation.speed = 2;
			winSnd.Play ();

			// Double-or-nothing is offered only on manual spins that did not open the wheel.
			if (!autoSpin && spin3 != 6) {
				DONButton.gameObject.SetActive (true);
			}

			Debug.Log (spin1 + "<>" + spin2 + "<>" + spin3);

			// Three of a kind, or any win without symbol 5, highlights all reels. Otherwise only
			// reels showing 5 or 0 are highlighted.
			if (spin1 == spin2 && spin2 == spin3) {
				animateReels (spin1, spin2, spin3, true, true, true);
			} else if (spin1 != 5 && spin2 != 5 && spin3 != 5) {
				animateReels (spin1, spin2, spin3, true, true, true);
			} else {
				bool reel1Active = false;
				bool reel2Active = false;
				bool reel3Active = false;

				if (spin1 == 5 || spin1 == 0) {
					reel1Active = true;
				}

				if (spin2 == 5 || spin2 == 0) {
					reel2Active = true;
				}

				if (spin3 == 5 || spin3 == 0) {
					reel3Active = true;
				}

				animateReels (spin1, spin2, spin3, reel1Active, reel2Active, reel3Active);
			}
		}
	}

	/// <summary>
	/// Each active reel gets the sprite for its id. Reel 3 also skips id 6, which has no sprite.
	/// All three overlays then blink in sequence, whichever sets were shown.
	/// </summary>
	void animateReels(int id1, int id2, int id3, bool reel1Active, bool reel2Active, bool reel3Active) {
		Debug.Log (id1 + "<>" + id2 + "<>" + id3);

		if (id1 >= 0 && reel1Active) {			
			animationSet1.SetActive (true);

			animationSet1.GetComponentInChildren<Image> ().sprite = anim [id1];

			winAnim1.color = new Color (winAnim1.color.r, winAnim1.color.g, winAnim1.color.b, 0);
		}
		if (id2 >= 0 && reel2Active) {			
			animationSet2.SetActive (true);

			animationSet2.GetComponentInChildren<Image> ().sprite = anim [id2];

			winAnim2.color = new Color (winAnim2.color.r, winAnim2.color.g, winAnim2.color.b, 0);
		}
		if (id3 >= 0 && id3 < 6 && reel3Active) {				
			animationSet3.SetActive (true);

			animationSet3.GetComponentInChildren<Image> ().sprite = anim [id3];

			winAnim3.color = new Color (winAnim3.color.r, winAnim3.color.g, winAnim3.color.b, 0);

		}

		winAnim1.DOFade (1, 0.2f).SetLoops (2, LoopType.Yoyo);
		winAnim2.DOFade (1, 0.2f).SetLoops (2, LoopType.Yoyo).SetDelay (0.2f);
		winAnim3.DOFade (1, 0.2f).SetLoops (2, LoopType.Yoyo).SetDelay (0.4f);
		winAnim1.DOFade (1, 0.3f).SetLoops (4, LoopType.Yoyo).SetDelay (0.9f);
		winAnim2.DOFade (1, 0.3f).SetLoops (4, LoopType.Yoyo).SetDelay (0.9f);
		winAnim3.DOFade (1, 0.3f).SetLoops (4, LoopType.Yoyo).SetDelay (0.9f);
	}

	/// <summary>
	/// Switches back to the spin button. A count already running in countWin sees autoSpin false
	/// and re-enables the buttons.
	/// </summary>
	public void stopAutoSpin() {
		autoSpin = false;
		spinbtn.gameObject.SetActive (true);
		spinStopButton.gameObject.SetActive (false);
	}

	/// <summary>
	/// Auto-spin is cut before the wheel slides in, so countWin for the line win does not start
	/// another spin under it.
	/// </summary>
	void activateSpinWheel () {
		stopAutoSpin ();

		spinWheelGame.SetActive (true);

		spinWheelGame.transform.DOLocalMoveY (0, 0.5f, true);
	}

	/// <summary>
	/// Adds ceil(amount / 20) every 0.05 s, about 20 steps: a win of 1600 rises by 80 per step for
	/// about 1 s. The count starts from the current winMoneyAnim and restarts itself until it
	/// reaches the amount.
	/// </summary>
	IEnumerator countWin(float winAmount) {
		yield return new WaitForSeconds(.05f);
		if (winAmount > winMoneyAnim) {
			winMoneyAnim += Mathf.Ceil(winAmount/20);
			credit.text = string.Format ("{0:n0}", balance + winMoneyAnim);
			StartCoroutine (countWin(winAmount));
			winText.text = string.Format ("{0:n0}", winMoneyAnim);
		} else {
			// The shown value is clamped to the exact amount, then credited and saved once, at the
			// end of the count.
			winMoneyAnim = winAmount;
			balance += winMoneyAnim;
			credit.text = string.Format ("{0:n0}", balance);

			PlayerPrefs.SetFloat ("score", balance);

			if (winAmount > 0) {
				winSnd.Stop ();
				winEndSnd.Play ();
			}
			winText.text = string.Format ("{0:n0}", winMoneyAnim);
			if(autoSpin == false) {
				spinbtn.interactable = true;
				betOne.interactable = true;
				betMax.interactable = true;
			} else {
				spinReel ();
			}
		}
	}

	public void turnOnSound () {
		AudioListener.volume = 1;
	}

	public void turnOffSound () {
		AudioListener.volume = 0;
	}

	/// <summary>
	/// The buttons stay locked while the wheel waits 2 s and slides off to y 437 over 1 s, and then
	/// the prize pop-up opens.
	/// </summary>
	public void makePayout (int bonusWon) {
		spinbtn.interactable = false;
		betOne.interactable = false;
		betMax.interactable = false;

		spinWheelGame.transform.DOLocalMoveY (437, 1, true).SetDelay (2).OnComplete(() => {
			removeSpinGame (bonusWon);
		});		
	}

	void removeSpinGame(int bonusWon) {
		spinWheelPop.SetActive (true);

		spinBonus = bonusWon;

		spinWheelGame.SetActive (false);

		StartCoroutine (countSpinWin (0, bonusWon));
	}

	/// <summary>
	/// Moves a tenth of the prize every 0.05 s, so a prize of 500 shows 50, 100, … 500. A step that
	/// reaches or passes the end is clamped to it, and a prize of 0 stops after one tick.
	/// </summary>
	IEnumerator countSpinWin(float initVal, float endVal) {
		yield return new WaitForSeconds(.05f);

		Debug.Log (initVal);

		if (initVal < endVal) {
			initVal += endVal / 10;
		} else {
			initVal = endVal;
		}

		spinWin.text = string.Format ("{0:n0}", initVal);

		if (initVal != endVal) {
			StartCoroutine (countSpinWin(initVal, endVal));
		}
	}

	public void removeSpinPop() {
		// The pop-up closes on collect, so its win is paid once.
		spinWheelPop.SetActive (false);

		StartCoroutine (countWin(spinBonus));

		winBoxAnimation.Play ("winBoxAnim", -1, 0f);
		winBoxAnimation.speed = 2;
		winSnd.Play ();

		// The first collect only loads an interstitial, and the second shows it and restarts the
		// cycle.
		wheelCount++;
		if (wheelCount == 1) {
			loadInter ();
		} else {
			showInter ();
			wheelCount = 0;
		}


	}

	public void submitScore()
	{
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			// Convert.ToInt64 rounds the float balance to the nearest whole number for the
			// leaderboard.
			long lScore = Convert.ToInt64 (balance);

			PlayGamesPlatform.Instance.ReportScore(lScore, GPGSIds.leaderboard_leaderboard, (bool success) => {
				Debug.Log("(Lollygagger) Leaderboard update success: " + success);
			});
		}
	}

	/// <summary>
	/// The score is submitted before the board opens. An interstitial is loaded now and shown by
	/// OnApplicationFocus when the app regains focus; a signed-out user is asked to sign in
	/// instead.
	/// </summary>
	public void showLeaderBoard() {
		submitScore ();

		if (PlayGamesPlatform.Instance.localUser.authenticated) {

			PlayGamesPlatform.Instance.ShowLeaderboardUI (GPGSIds.leaderboard_leaderboard);


			isLeaderboardOpened = true;
			loadInter();

		} else {
			signIn ();
		}
	}

	public void removeLeaderBoard() {
		showInter ();
	}

	/// <summary>
	/// The last win is the stake. The mini-game scene loads on top of this one and is unloaded by
	/// Update when its result arrives.
	/// </summary>
	public void openMiniGame () {
		manager.doubleBonus = winMoney;

		SceneManager.LoadSceneAsync ("doubleOrNothing", LoadSceneMode.Additive);
	}
}
