// The Play Games ids of the game's leaderboards.
public static class GPGSIds {
	public const string leaderboard_leaderboard = "YOUR_LEADERBOARD_ID";
}
