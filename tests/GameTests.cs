// One test for each thing the game does, through the scenes that the example builds and the calls that the scene's buttons make.
// The engine's state is static: the tests run one at a time, each from a fresh main scene and cleared prefs.
using System;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// Captures everything written to the console, including Debug.Log, which prints there in these
	/// stubs.
	/// </summary>
	StringWriter output = new StringWriter ();
	gameOne game;

	/// <summary>
	/// With clearPrefs false the prefs file survives, so the new main scene reads the saved credit
	/// back, as after a restart. Scenes.start loads "main", which destroys every object from the
	/// previous test.
	/// </summary>
	void start (bool clearPrefs = true) {
		if (clearPrefs) {
			PlayerPrefs.DeleteAll ();
		}
		Console.SetOut (output);
		Scenes.start ();
		game = Scenes.game;
	}

	// What the game and the services print while the action runs.
	string said (Action action) {
		// Empties the buffer first, so only the action's own output is returned.
		output.GetStringBuilder ().Clear ();
		action ();
		return output.ToString ();
	}

	float credit () {
		return shown (game.credit);
	}

	static float shown (UnityEngine.UI.Text text) {
		// Drops thousands separators: "5,000" gives 5000.
		return float.Parse (text.text.Replace (",", ""));
	}

	void spin () {
		game.spinButtonPressed ();
		game.spinButtonReleased ();
	}

	/// <summary>
	/// Runs one frame as a side effect, so each call advances game time by 1/60 s.
	/// </summary>
	static bool moving (GameObject reel) {
		float y = reel.transform.localPosition.y;
		PlayerLoop.frame ();
		return y != reel.transform.localPosition.y;
	}

	/// <summary>
	/// Writes a private field by reflection; the value must already have the field's exact type,
	/// hence the f suffix on floats.
	/// </summary>
	void set (string field, object value) {
		typeof (gameOne).GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (game, value);
	}

	void call (string method, params object[] args) {
		typeof (gameOne).GetMethod (method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke (game, args);
	}

	[Fact]
	public void startShowsTheSavedCredit () {
		start ();
		Assert.Equal ("5,000", game.credit.text);
		Assert.Equal ("1", game.betText.text);
		// A spin that wins exactly its bet leaves 5,000 on show, so spinning repeats until the
		// credit has really changed.
		do {
			spin ();
			PlayerLoop.run (8);
		} while (game.credit.text == "5,000");
		string saved = game.credit.text;
		start (false);
		Assert.Equal (saved, game.credit.text);
	}

	[Fact]
	public void betOneCyclesAndBetMaxSetsThree () {
		start ();
		game.betOneCredit ();
		game.betOneCredit ();
		Assert.Equal ("3", game.betText.text);
		game.betOneCredit ();
		Assert.Equal ("1", game.betText.text);
		game.betMaxCredit ();
		Assert.Equal ("3", game.betText.text);
	}

	[Fact]
	public void spinLandsTheReelsInTurnAndPaysTheWin () {
		start ();
		for (int i = 0; i < 3; i++) {
			float before = credit ();
			spin ();
			// The bet is taken the moment the button is released, before any reel moves.
			Assert.Equal (before - 1, credit ());
			Assert.False (game.spinbtn.interactable || game.betOne.interactable || game.betMax.interactable);
			// The reels stop in order. After 0.55 s reel 1 has landed and reel 2 still moves; 0.25
			// s later reel 2 has landed and reel 3 still moves.
			PlayerLoop.run (0.55f);
			Assert.False (moving (game.reel1));
			Assert.True (moving (game.reel2));
			PlayerLoop.run (0.25f);
			Assert.False (moving (game.reel2));
			Assert.True (moving (game.reel3));
			PlayerLoop.run (8);
			foreach (GameObject reel in new[] { game.reel1, game.reel2, game.reel3 }) {
				// Every rest position is 50 apart, counted from -128. For example -28 gives
				// (−28+128) % 50 = 0, and 172 gives 300 % 50 = 0.
				Assert.Equal (0, (reel.transform.localPosition.y + 128) % 50);
			}
			Assert.Equal (before - 1 + shown (game.winText), credit ());
			Assert.Equal (credit (), PlayerPrefs.GetFloat ("score", 0));
			Assert.True (game.spinbtn.interactable && game.betOne.interactable && game.betMax.interactable);
		}
		// A bet above the credit is not taken.
		PlayerPrefs.SetFloat ("score", 2);
		start (false);
		game.betMaxCredit ();
		spin ();
		Assert.False (moving (game.reel1));
		Assert.Equal (2, credit ());
		Assert.True (game.spinbtn.interactable && game.betOne.interactable && game.betMax.interactable);
	}

	[Fact]
	public void holdingSpinAutoSpinsUntilStopped () {
		start ();
		game.spinButtonPressed ();
		// At 1.4 s of holding no spin has started; by 1.6 s the first auto-spin has taken its bet.
		PlayerLoop.run (1.4f);
		Assert.Equal (5000, credit ());
		PlayerLoop.run (0.2f);
		Assert.Equal (4999, credit ());
		Assert.True (game.spinStopButton.gameObject.activeSelf);
		Assert.False (game.spinbtn.gameObject.activeSelf);
		game.spinButtonReleased ();
		int spins = 1;
		// 480 frames is 8 s, and each drop in credit counts as one more spin.
		for (int frame = 0; frame < 480; frame++) {
			float last = credit ();
			PlayerLoop.frame ();
			spins += credit () < last ? 1 : 0;
		}
		// Only the bonus wheel (reel 3 on 172) stops auto-spin by itself.
		Assert.True (spins >= 2 || game.spinWheelGame.activeSelf);
		game.stopAutoSpin ();
		Assert.True (game.spinbtn.gameObject.activeSelf);
		Assert.False (game.spinStopButton.gameObject.activeSelf);
		// The spin already running finishes within these 8 s. The next 8 s must then leave the
		// credit unchanged.
		PlayerLoop.run (8);
		float stopped = credit ();
		PlayerLoop.run (8);
		Assert.Equal (stopped, credit ());
		Assert.True (game.spinbtn.interactable);
		// Auto-spin stops when the credit no longer covers the bet, and the buttons work again.
		PlayerPrefs.SetFloat ("score", 3);
		start (false);
		game.betMaxCredit ();
		game.spinButtonPressed ();
		PlayerLoop.run (1.6f);
		// 18000 frames, 300 s, bounds the wait for auto-spin to give up. The credit is checked
		// every frame so it never goes below zero.
		for (int frame = 0; frame < 18000 && !game.spinbtn.gameObject.activeSelf; frame++) {
			PlayerLoop.frame ();
			Assert.True (credit () >= 0);
		}
		PlayerLoop.run (8);
		Assert.True (game.spinbtn.gameObject.activeSelf && game.spinbtn.interactable && game.betOne.interactable);
		Assert.True (PlayerPrefs.GetFloat ("score", 0) >= 0);
	}

	[Fact]
	public void reelThreeSpinsFastWhenReelsOneAndTwoShowTheSameZeroOrFour () {
		start ();
		// -28 is the symbol called zero in payTableRules. With all three ends fixed there, only
		// reel 3 is spun again through the private setReel.
		set ("reel1End", -28f);
		set ("reel2End", -28f);
		set ("reel3End", -28f);
		call ("setReel", game.reel3);
		// At 3.6 s reel 3 has not yet paid. By 5.6 s it rests on -28 and the triple zero has paid
		// 800 at bet 1.
		PlayerLoop.run (3.6f);
		Assert.Equal (5000, credit ());
		PlayerLoop.run (2);
		Assert.Equal (-28, game.reel3.transform.localPosition.y);
		Assert.Equal (5800, credit ());
	}

	[Fact]
	public void payTableRules () {
		start ();
		// Reel heights at which each named symbol rests, as the pay table reads them.
		float zero = -28, one = -128, two = 272, four = 372, five = 72, blank = 22;
		Action<float, float, float, float> pays = (r1, r2, r3, win) => {
			float before = credit ();
			set ("reel1End", r1);
			set ("reel2End", r2);
			set ("reel3End", r3);
			// winMoney is zeroed before each payout, so every case is measured alone.
			set ("winMoney", 0f);
			call ("payout");
			PlayerLoop.run (2);
			Assert.Equal (before + win, credit ());
		};
		game.betMaxCredit ();
		// Triple zero pays 250000 at bet 3 but 800 at bet 1; the max bet pays far more than three
		// times.
		pays (zero, zero, zero, 250000);
		game.betOneCredit ();
		pays (zero, zero, zero, 800);
		pays (four, four, four, 80);
		pays (zero, four, zero, 320);
		pays (two, zero, two, 50);
		pays (one, two, zero, 10);
		pays (zero, five, blank, 4);
		pays (one, two, one, 5);
		pays (five, blank, five, 2);
		pays (blank, five, blank, 1);
		pays (four, one, blank, 0);
		// After a watched rewarded video the same blank-five-blank line pays 2 instead of 1.
		game.showVideo ();
		PlayerLoop.frame ();
		pays (blank, five, blank, 2);
	}

	[Fact]
	public void bonusWheelPaysOnCollectAndAlternatesInterstitials () {
		start ();
		// Two wheel rounds: collecting the first only loads the interstitial, and collecting the
		// second shows it.
		string[] interstitial = { "interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID loaded", "interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown" };
		foreach (string ad in interstitial) {
			// Spins until reel 3 lands on 172 and the wheel appears, at most 1000 tries.
			for (int i = 0; i < 1000 && !game.spinWheelGame.activeSelf; i++) {
				spin ();
				PlayerLoop.run (8);
			}
			Assert.Equal (172, game.reel3.transform.localPosition.y);
			Assert.False (game.DONButton.gameObject.activeSelf);
			// Makes the same call as the example's "wheel 50" command.
			game.makePayout (50);
			// The wheel is still up at 2.9 s and has given way to the pop-up by 3.9 s.
			PlayerLoop.run (2.9f);
			Assert.True (game.spinWheelGame.activeSelf);
			PlayerLoop.run (1);
			Assert.False (game.spinWheelGame.activeSelf);
			Assert.True (game.spinWheelPop.activeSelf);
			Assert.Equal ("50", game.spinWin.text);
			float before = credit ();
			Assert.Contains (ad, said (() => game.removeSpinPop ()));
			Assert.False (game.spinWheelPop.activeSelf);
			PlayerLoop.run (2);
			// The 50 reaches the credit only after collecting, within 2 s, and is saved.
			Assert.Equal (before + 50, credit ());
			Assert.Equal (credit (), PlayerPrefs.GetFloat ("score", 0));
		}
	}

	[Fact]
	public void doubleOrNothingPaysTwiceTheWinOrNothing () {
		start ();
		bool won = false, lost = false;
		// Keeps playing rounds until both a win and a loss have been seen.
		for (int i = 0; i < 1000 && !(won && lost); i++) {
			float before = credit ();
			spin ();
			PlayerLoop.run (8);
			if (!game.DONButton.gameObject.activeSelf) {
				continue;
			}
			float win = shown (game.winText);
			game.openMiniGame ();
			PlayerLoop.frame ();
			doubleOrNothing card = Scenes.card ();
			Assert.Equal (win + "", card.initVal.text);
			Assert.Equal (2 * win + "", card.endVal.text);
			// The card starts face down at scale 0 and turns to 0.7 within 0.5 s of a pick.
			Assert.Equal (0, card.openCard.transform.localScale.x);
			card.takeCard ("redBtn");
			PlayerLoop.run (0.5f);
			Assert.Equal (0.7f, card.openCard.transform.localScale.x);
			// The red pick counts as won when the open card's sprite is card.d or card.h.
			bool red = card.openCard.sprite == card.d || card.openCard.sprite == card.h;
			// Only the first pick counts: tapping again draws no new card.
			Sprite seen = card.openCard.sprite;
			for (int tap = 0; tap < 10; tap++) {
				card.takeCard ("blackBtn");
				Assert.Same (seen, card.openCard.sprite);
			}
			PlayerLoop.run (3);
			// The bet was already taken by the spin; a win pays twice the staked win, a loss pays
			// nothing.
			Assert.Equal (before - 1 + (red ? 2 * win : 0), credit ());
			// The card scene has been unloaded, and the double button is hidden again.
			Assert.Null (Scenes.card ());
			Assert.False (game.DONButton.gameObject.activeSelf);
			Assert.True (game.spinbtn.interactable);
			won |= red;
			lost |= !red;
		}
		Assert.True (won && lost);
	}

	[Fact]
	public void rewardedVideoDoublesWinsForSixtySeconds () {
		start ();
		// In the stub the video is watched to the end inside Show, so the reward arrives before
		// the call returns.
		Assert.Contains ("AdMob: rewarded video shown and watched", said (() => game.showVideo ()));
		Assert.False (game.watchBtn.interactable);
		// The next frame asks for a new rewarded video and starts the 60 s timer.
		Assert.Contains ("AdMob: rewarded video YOUR_ADMOB_REWARDED_UNIT_ID loaded", said (() => PlayerLoop.frame ()));
		Assert.True (game.videoTimer.activeSelf);
		Assert.Equal ("60 Sec", game.timeLeftText.text);
		PlayerLoop.run (1);
		Assert.Equal ("59 Sec", game.timeLeftText.text);
		PlayerLoop.run (59);
		Assert.False (game.videoTimer.activeSelf);
		Assert.True (game.watchBtn.interactable);
	}

	[Fact]
	public void failedAdLoadsTurnToTheOtherNetwork () {
		// Start shows AdMob's banner and loads its rewarded video.
		string started = said (() => start ());
		Assert.Contains ("AdMob: banner YOUR_ADMOB_BANNER_UNIT_ID shown", started);
		Assert.Contains ("AdMob: rewarded video YOUR_ADMOB_REWARDED_UNIT_ID loaded", started);
		string toAppLovin = said (() => {
			// The AdMob failure handlers are called directly with a null sender. Each turns its ad
			// over to AppLovin and routes AppLovin's events to ApplovinListener.
			game.BannerView_OnAdFailedToLoad (null, new AdFailedToLoadEventArgs ());
			game.HandleOnInterAdFailed (null, new AdFailedToLoadEventArgs ());
			game.HandleRewardBasedVideoFailedToLoad (null, new AdFailedToLoadEventArgs ());
		});
		foreach (string line in new[] { "AppLovin: banner shown", "AppLovin: interstitial preloaded", "AppLovin: rewarded video loaded", "AppLovin: events go to ApplovinListener" }) {
			Assert.Contains (line, toAppLovin);
		}
		string toAdMob = said (() => {
			game.applovinBannerFailed ();
			game.applovinInterFailed ();
			game.applovinVideoFailed ();
		});
		foreach (string line in new[] { "AdMob: banner YOUR_ADMOB_BANNER_UNIT_ID shown", "AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID loaded", "AdMob: rewarded video YOUR_ADMOB_REWARDED_UNIT_ID loaded" }) {
			Assert.Contains (line, toAdMob);
		}
		// The interstitial: AdMob's when loaded, else AppLovin's, else both are asked to load.
		Assert.Contains ("AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown", said (() => game.removeLeaderBoard ()));
		// AdMob's interstitial was used by the previous call, so AppLovin's, preloaded after the
		// failure above, is shown.
		Assert.Contains ("AppLovin: interstitial shown", said (() => game.removeLeaderBoard ()));
		// With neither network holding an interstitial, both are asked to load one.
		string neither = said (() => game.removeLeaderBoard ());
		Assert.Contains ("AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID loaded", neither);
		Assert.Contains ("AppLovin: interstitial preloaded", neither);
	}

	[Fact]
	public void appLovinEventsReachTheGame () {
		start ();
		// Events reach the game as the SDK sends them: a message to the object named
		// ApplovinListener.
		Func<string, string> send = ev => said (() => GameObject.Find ("ApplovinListener").SendMessage ("onAppLovinEventReceived", ev));
		Assert.Contains ("AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID loaded", send ("LOADINTERFAILED"));
		Assert.Contains ("AdMob: banner YOUR_ADMOB_BANNER_UNIT_ID shown", send ("LOADBANNERFAILED"));
		Assert.Contains ("AdMob: rewarded video YOUR_ADMOB_REWARDED_UNIT_ID loaded", send ("LOADREWARDEDFAILED"));
		Assert.Contains ("AppLovin: interstitial preloaded", send ("HIDDENINTER"));
		// An unknown event triggers no ad call. Only the method name may appear in the output, so
		// it is removed before the check.
		Assert.DoesNotContain ("Ad", send ("UNKNOWNEVENT").Replace ("onAppLovinEventReceived", ""));
		// Closing the rewarded video without approval starts no timer; REWARDAPPROVEDINFO does.
		send ("HIDDENREWARDED");
		PlayerLoop.frame ();
		Assert.False (game.videoTimer.activeSelf);
		send ("REWARDAPPROVEDINFO");
		PlayerLoop.frame ();
		Assert.True (game.videoTimer.activeSelf);
		Assert.Equal ("60 Sec", game.timeLeftText.text);
	}

	[Fact]
	public void leaderboardSignsInThenShowsTheScore () {
		Assert.Contains ("silent sign-in failed", said (() => start ()));
		// Without a signed-in player, regaining the focus shows no interstitial.
		Assert.DoesNotContain ("AdMob", said (() => PlayerLoop.focus (true)));
		// The first press only signs in. The second reports the credit as the score, shows the
		// board and loads an interstitial.
		string signIn = said (() => game.showLeaderBoard ());
		Assert.Contains ("interactive sign-in succeeded", signIn);
		Assert.DoesNotContain ("leaderboard YOUR_LEADERBOARD_ID", signIn);
		string shown = said (() => game.showLeaderBoard ());
		Assert.Contains ("score 5000 sent to YOUR_LEADERBOARD_ID", shown);
		Assert.Contains ("leaderboard YOUR_LEADERBOARD_ID, best score 5000", shown);
		Assert.Contains ("AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID loaded", shown);
		// That interstitial is shown once when the focus returns; a later return shows nothing.
		Assert.Contains ("AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown", said (() => PlayerLoop.focus (true)));
		Assert.DoesNotContain ("AdMob", said (() => PlayerLoop.focus (true)));
	}

	[Fact]
	public void backKeyOpensTheRateDialogAndAnswerZeroQuits () {
		start ();
		bool quit = false;
		Action quitting = () => quit = true;
		// The event is static, so the handler is removed before the test ends to keep it out of
		// later tests.
		Application.quitting += quitting;
		Input.press (KeyCode.Escape);
		Assert.Contains ("Dialog: Rate Double Diamond", said (() => PlayerLoop.frame ()));
		// Answering "1" closes the dialog without quitting; a second Escape opens it again, and
		// "0" quits.
		NativeToolkit.answer ("1");
		Assert.False (quit);
		Input.press (KeyCode.Escape);
		PlayerLoop.frame ();
		NativeToolkit.answer ("0");
		Application.quitting -= quitting;
		Assert.True (quit);
	}

	[Fact]
	public void soundTurnsOffAndOn () {
		start ();
		game.turnOffSound ();
		Assert.Equal (0, AudioListener.volume);
		game.turnOnSound ();
		Assert.Equal (1, AudioListener.volume);
	}

	[Fact]
	public void startInitializesTheServicesOnce () {
		// A new app process: Facebook is not initialized yet.
		Facebook.Unity.FB.IsInitialized = false;
		string started = said (() => start ());
		foreach (string line in new[] { "Screen: kept awake", "AdMob: initialized", "AppLovin: initialized", "Facebook: initialized", "Notifications: all cleared", "Notifications: 34 in 60 minutes" }) {
			Assert.Contains (line, started);
		}
		// IsInitialized stays true across the second start, so FB.Init is not called again.
		Assert.DoesNotContain ("Facebook", said (() => start ()));
	}
}
