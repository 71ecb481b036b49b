/// <summary>
/// Id strings, kept as constants, for three leaderboards (highest distance, total distance,
/// time-travel time) and one level-up achievement.
/// </summary>
public static class GoogleGPGSIds
{
	public const string leaderboard_highest_distance_in_m = "YOUR_LEADERBOARD_ID_HIGHEST_DISTANCE";
	public const string leaderboard_total_distance_in_m = "YOUR_LEADERBOARD_ID_TOTAL_DISTANCE";
	public const string leaderboard_highest_time_for_time_travel_in_s = "YOUR_LEADERBOARD_ID_TIME_TRAVEL";
	public const string achievement_level_up_char_d = "YOUR_ACHIEVEMENT_ID_LEVEL_UP";
}
