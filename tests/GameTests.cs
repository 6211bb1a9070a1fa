// One test a job, through the scenes that the example builds and the calls that the scene's buttons make.
// The engine's state is static: the tests run one at a time, each from a fresh main scene and cleared prefs.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests {
	StringWriter output = new StringWriter ();

	void start (bool clearPrefs = true) {
		if (clearPrefs) {
			PlayerPrefs.DeleteAll ();
		}
		Console.SetOut (output);
		Scenes.start ();
	}

	static float credit () {
		return float.Parse (Scenes.game.credit.text.Replace (",", ""));
	}

	static void spin () {
		Scenes.game.spinButtonPressed ();
		Scenes.game.spinButtonReleased ();
		PlayerLoop.run (8);
	}

	[Fact]
	public void startShowsTheSavedCredit () {
		start ();
		Assert.Equal ("5,000", Scenes.game.credit.text);
		Assert.Equal ("1", Scenes.game.betText.text);
		do {
			spin ();
		} while (Scenes.game.credit.text == "5,000");
		string saved = Scenes.game.credit.text;
		start (false);
		Assert.Equal (saved, Scenes.game.credit.text);
	}
}
