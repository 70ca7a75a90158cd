/// <summary>
/// Holds the same leaderboard identifier constant as PlayConstants, under a lowercase name.
/// </summary>
public static class constants {
	public const string leaderboard_leaderboard = "YOUR_LEADERBOARD_ID";
}
