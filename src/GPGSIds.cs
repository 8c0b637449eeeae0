/// <summary>
/// Holds the string identifiers for Google Play Games achievements, one for each of eleven
/// stage-clear thresholds from 50 to 1300. It also holds four leaderboard identifiers: high score,
/// stage clear, one-shot score and infinite score. The members are not sorted, so look a threshold
/// up by name. Being const, each value is copied into calling code when that code compiles, so
/// users in other assemblies must be recompiled after a change.
/// </summary>
public static class GPGSIds
{
    public const string achievement_stage_50_clear = "ACHIEVEMENT_STAGE_50_CLEAR_ID";
    public const string achievement_stage_400_clear = "ACHIEVEMENT_STAGE_400_CLEAR_ID";
    public const string achievement_stage_300_clear = "ACHIEVEMENT_STAGE_300_CLEAR_ID";
    public const string achievement_stage_200_clear = "ACHIEVEMENT_STAGE_200_CLEAR_ID";
    public const string achievement_stage_100_clear = "ACHIEVEMENT_STAGE_100_CLEAR_ID";
    public const string leaderboard_high_score = "LEADERBOARD_HIGH_SCORE_ID";
    public const string achievement_stage_900_clear = "ACHIEVEMENT_STAGE_900_CLEAR_ID";
    public const string achievement_stage_1300_clear = "ACHIEVEMENT_STAGE_1300_CLEAR_ID";
    public const string achievement_stage_700_clear = "ACHIEVEMENT_STAGE_700_CLEAR_ID";
    public const string achievement_stage_500_clear = "ACHIEVEMENT_STAGE_500_CLEAR_ID";
    public const string achievement_stage_1100_clear = "ACHIEVEMENT_STAGE_1100_CLEAR_ID";
    public const string leaderboard_stage_clear = "LEADERBOARD_STAGE_CLEAR_ID";
    public const string leaderboard_one_shot_score = "LEADERBOARD_ONE_SHOT_SCORE_ID";
    public const string leaderboard_infinite_score = "LEADERBOARD_INFINITE_SCORE_ID";
    public const string achievement_stage_150_clear = "ACHIEVEMENT_STAGE_150_CLEAR_ID";
}
