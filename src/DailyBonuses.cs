using System.Collections.Generic;

/// <summary>
/// The daily bonus by day of an unbroken run of days (1 to 5), as the server grants it.
/// </summary>
public static class DailyBonuses
{
    public static readonly Dictionary<int, AwardMeta> BonusesByDay = new Dictionary<int, AwardMeta>
    {
        { 1, new AwardMeta("money", 100) },
        { 2, new AwardMeta("booster3", 1) },
        { 3, new AwardMeta("booster7", 1) },
        { 4, new AwardMeta("booster4", 1) },
        { 5, new AwardMeta("bonus2", 2) }
    };
}
