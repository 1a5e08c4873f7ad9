using System.Collections.Generic;

/// <summary>
/// The map: chapters of sectors, each sector closed by a lock; bonus levels and level awards.
/// </summary>
public class GameMapMeta
{
    public readonly List<List<MapSectorMeta>> Chapters = new List<List<MapSectorMeta>>();
    public readonly List<MapSectorMeta> Sectors = new List<MapSectorMeta>();
    public readonly List<BonusLevelMeta> BonusLevels = new List<BonusLevelMeta>();
    public readonly Dictionary<int, LevelAwardMeta> Awards = new Dictionary<int, LevelAwardMeta>();
}

/// <summary>
/// A run of levels that ends at LastLevelIndex, with the lock that follows it.
/// </summary>
public class MapSectorMeta
{
    public MapSectorMeta(int lastLevelIndex, LockMeta endSectorLockInfo)
    {
        LastLevelIndex = lastLevelIndex;
        EndSectorLockInfo = endSectorLockInfo;
    }

    public int LastLevelIndex { get; private set; }

    public LockMeta EndSectorLockInfo { get; private set; }
}

/// <summary>
/// What opens a lock: a total of stars, or coins; ViewId picks its look on the map.
/// </summary>
public class LockMeta
{
    public LockMeta(int starsAmount, int unlockCost, int viewId)
    {
        StarsAmount = starsAmount;
        UnlockCost = unlockCost;
        ViewId = viewId;
    }

    public int StarsAmount { get; private set; }

    public int UnlockCost { get; private set; }

    public int ViewId { get; private set; }
}

/// <summary>
/// A bonus level beside the path after level AfterLevelId, opened by its lock.
/// </summary>
public class BonusLevelMeta
{
    public BonusLevelMeta(int levelId, int afterLevelId, LockMeta unlockInfo)
    {
        LevelId = levelId;
        AfterLevelId = afterLevelId;
        UnlockInfo = unlockInfo;
    }

    public int LevelId { get; private set; }

    public int AfterLevelId { get; private set; }

    public LockMeta UnlockInfo { get; private set; }
}

/// <summary>
/// The award for winning a level, by the stars won.
/// </summary>
public class LevelAwardMeta
{
    public LevelAwardMeta(string id, int star1Count, int star2Count, int star3Count)
    {
        Id = id;
        Star1Count = star1Count;
        Star2Count = star2Count;
        Star3Count = star3Count;
    }

    public string Id { get; private set; }

    public int Star1Count { get; private set; }

    public int Star2Count { get; private set; }

    public int Star3Count { get; private set; }
}
