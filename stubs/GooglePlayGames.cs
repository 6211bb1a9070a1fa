// Stand-in for Google Play Games services (GooglePlayGames, GooglePlayGames.BasicApi), a plain sign-in and
// leaderboard service: a silent sign-in fails (no account chosen yet), an interactive one succeeds; ReportScore
// keeps the best score per board and answers true; ShowLeaderboardUI prints that board.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build () {
				return new PlayGamesClientConfiguration ();
			}
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesLocalUser {
		public bool authenticated;
	}

	public class PlayGamesPlatform {
		public static PlayGamesPlatform Instance;
		public PlayGamesLocalUser localUser = new PlayGamesLocalUser ();
		Dictionary<string, long> best = new Dictionary<string, long> ();

		public static void InitializeInstance (PlayGamesClientConfiguration configuration) {
			Instance = new PlayGamesPlatform ();
		}

		public static void Activate () {
			Debug.Log ("Play Games: activated");
		}

		public void Authenticate (Action<bool> callback, bool silent) {
			localUser.authenticated = !silent;
			Debug.Log ("Play Games: " + (silent ? "silent" : "interactive") + " sign-in " + (silent ? "failed, no account chosen yet" : "succeeded"));
			callback (localUser.authenticated);
		}

		public void ReportScore (long score, string board, Action<bool> callback) {
			if (!best.ContainsKey (board) || best [board] < score) {
				best [board] = score;
			}
			Debug.Log ("Play Games: score " + score + " sent to " + board);
			callback (true);
		}

		public void ShowLeaderboardUI (string board) {
			Debug.Log ("Play Games: leaderboard " + board + ", best score " + (best.ContainsKey (board) ? best [board] + "" : "none"));
		}
	}
}
