/// <summary>
/// Holds the leaderboard identifier as a compile-time string constant.
/// </summary>
public static class PlayConstants {
	public const string leaderboard_leaderboard = "YOUR_LEADERBOARD_ID";
}
