// The start: runs the game's frames and turns each typed (or piped) line into the call that the scene's
// button makes, then lets 8 s of game time pass and prints what the player sees.
using System;
using UnityEngine;

static class Program {
	static void Main () {
		bool quit = false;
		// Set when the game calls Application.Quit. The loop checks it before reading the next
		// line, so the status after that command reports the quit instead.
		Application.quitting += () => quit = true;
		Scenes.start ();
		Console.WriteLine (status ());
		string line;
		while (!quit && (line = Console.ReadLine ()) != null) {
			// At most two parts: "wheel 50" gives the command "wheel" and the argument "50".
			// Anything after the first space stays in the argument.
			string[] words = line.Trim ().Split (' ', 2);
			string arg = words.Length > 1 ? words [1].Trim () : "";
			gameOne game = Scenes.game;
			doubleOrNothing card = Scenes.card ();
			// Game time to run after the command; only a valid "wait N" changes it.
			float seconds = 8;
			int number;
			// A " ?" is appended whenever an argument is present. So "spin now" matches no plain
			// case and falls to default, as does a guarded case whose guard fails, such as "wheel
			// x" or "sound up".
			switch (words [0] + (arg == "" ? "" : " ?")) {
			// A blank line runs no frames and prints no status.
			case "": continue;
			case "spin": game.spinButtonPressed (); game.spinButtonReleased (); break;
			// Pressed without a release, so the frames that follow play as a held button. The
			// tests see auto-spin begin about 1.5 s in.
			case "hold": game.spinButtonPressed (); break;
			case "stop": game.stopAutoSpin (); break;
			case "betone": game.betOneCredit (); break;
			case "betmax": game.betMaxCredit (); break;
			case "double": game.openMiniGame (); break;
			case "red": case "black":
				if (card == null) {
					Console.WriteLine ("the card scene is not open");
					continue;
				}
				card.takeCard (words [0] + "Btn");
				break;
			case "wheel ?" when int.TryParse (arg, out number): game.makePayout (number); break;
			case "collect":
				if (!game.spinWheelPop.activeSelf) {
					Console.WriteLine ("the wheel pop-up is not showing");
					continue;
				}
				game.removeSpinPop ();
				break;
			case "video": game.showVideo (); break;
			case "leaderboard": game.showLeaderBoard (); break;
			// The app gets the focus back, as on returning from another screen.
			case "back": PlayerLoop.focus (true); break;
			case "sound ?" when arg == "on": game.turnOnSound (); break;
			case "sound ?" when arg == "off": game.turnOffSound (); break;
			case "escape": Input.press (KeyCode.Escape); break;
			case "answer ?": NativeToolkit.answer (arg); break;
			case "applovin ?": GameObject.Find ("ApplovinListener").SendMessage ("onAppLovinEventReceived", arg); break;
			case "wait ?" when float.TryParse (arg, out seconds): break;
			// Leaves at once, running no frames.
			case "quit": return;
			default: Console.WriteLine ("unknown command: " + line); continue;
			}
			// The default 8 s is 480 frames of 1/60 s.
			PlayerLoop.run (seconds);
			Console.WriteLine (quit ? "the game has quit" : status ());
		}
	}

	static string status () {
		gameOne game = Scenes.game;
		string s = "credit " + game.credit.text + " | bet " + game.betText.text + " | win " + game.winText.text;
		s += " | reels " + game.reel1.transform.localPosition.y + " " + game.reel2.transform.localPosition.y + " " + game.reel3.transform.localPosition.y;
		if (game.DONButton.gameObject.activeSelf) {
			s += " | double";
		}
		if (game.spinWheelGame.activeSelf) {
			s += " | wheel";
		}
		if (game.spinWheelPop.activeSelf) {
			s += " | pop-up " + game.spinWin.text;
		}
		if (game.videoTimer.activeSelf) {
			s += " | video " + game.timeLeftText.text;
		}
		if (game.spinStopButton.gameObject.activeSelf) {
			s += " | stop";
		}
		if (AudioListener.volume == 0) {
			s += " | sound off";
		}
		doubleOrNothing card = Scenes.card ();
		if (card != null) {
			// The open card's x scale is 0 while it lies face down and grows once a colour is
			// picked.
			s += " | cards " + card.initVal.text + " / " + card.endVal.text + (card.openCard.transform.localScale.x > 0 ? ", open " + card.openCard.sprite.name : ", face down");
		}
		return "> " + s;
	}
}
