/// <summary>
/// Groups compile-time string constants naming five crystal achievements, one per level from 1 to
/// 5, and three percentage leaderboards for crystal, completion and medal totals. Because they are
/// const, each value is copied into calling code when that code compiles.
/// </summary>
public static class GPGSIDs {
	public const string achievement_level_5_crystal = "ACHIEVEMENT_LEVEL_5_CRYSTAL_ID";
	public const string achievement_level_3_crystal = "ACHIEVEMENT_LEVEL_3_CRYSTAL_ID";
	public const string leaderboard_total_crystal_percentage = "LEADERBOARD_TOTAL_CRYSTAL_PERCENTAGE_ID";
	public const string leaderboard_total_completion_percentage = "LEADERBOARD_TOTAL_COMPLETION_PERCENTAGE_ID";
	public const string achievement_level_4_crystal = "ACHIEVEMENT_LEVEL_4_CRYSTAL_ID";
	public const string leaderboard_total_medal_percentage = "LEADERBOARD_TOTAL_MEDAL_PERCENTAGE_ID";
	public const string achievement_level_1_crystal = "ACHIEVEMENT_LEVEL_1_CRYSTAL_ID";
	public const string achievement_level_2_crystal = "ACHIEVEMENT_LEVEL_2_CRYSTAL_ID";
}
