/// <summary>
/// Holds the string ids that the game logs as actions through ActionsManager, plus a table of level
/// numbers. Callers add a suffix to each prefix constant to get an id for one type. Several
/// prefixes are built from a base id plus an underscore, so each base id and its prefixed forms
/// always agree.
/// </summary>
public static class Achievements
{
	/// <summary>
	/// A public, mutable array. Its level numbers rise from 1 to 80.
	/// </summary>
	public static int[] LevelsIndexForLevelFinishedAchievement = new[]{ 1, 2, 3, 4, 5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 80 };
    public const string BetterThenLastAchievementId = "better_then_last";
    public const string NewRecordAchievementId = "new_record";
    public const string StartGameAchievementId = "start_game";
    public const string LevelFinishedAchievementId = "level_finished";
    public const string LevelFinishedAchievementPrefix = LevelFinishedAchievementId + "_";
    public const string LevelLoosedAchievementId = "level_loosed";
    public const string LevelRestartedAchievementId = "level_restarted";
    public const string LevelLastChanceUsedAchievementId = "level_last_chance_used";
    public const string LevelUnlockedAchievementId = "level_unlocked";
    public const string LevelFinishStarsAchievementPrefix = "level_stars_";
    public const string UserMoveActionAchievementId = "user_move_action";
    public const string GemSpecialCreatedAchievementId = "gem_spec_created";
    /// <summary>
    /// This resolves to "gem_spec_created_". SpawnCandiesWork builds the same text as a literal and
    /// appends the candy's type.
    /// </summary>
    public const string GemSpecialCreatedAchievementPrefix = GemSpecialCreatedAchievementId + "_";

    public const string GemDestroyedAchievementId = "gem_destroyed";
    public const string GemDestroyedByColorAchievementPrefix = GemDestroyedAchievementId + "_";
    public const string GemDestroyedSpecialPrefix = "gem_spec_destroyed_";
    /// <summary>
    /// This resolves to "gem_destroyed_by_". That text also starts with the colour prefix
    /// "gem_destroyed_".
    /// </summary>
    public const string GemDestroyedBySpecialPrefix = GemDestroyedAchievementId + "_by_";

    public const string CellDestroyedAchievementPrefix = "cell_destroyed_";
    public const string ItemCollectedAchievementId = "item_collected";
    public const string Item1CollectedAchievementId = "item_1_collected";
    public const string Item2CollectedAchievementId = "item_2_collected";

    public const string BoosterUsedAchievementId = "booster_used";
    public const string BoosterUsedByTypeAchievementPrefix = BoosterUsedAchievementId + "_";
}
