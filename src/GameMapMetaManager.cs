using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the map's meta from Resources and answers where levels, locks and bonus levels are.
/// </summary>
public class GameMapMetaManager
{
    private const string MetaPath = "Metadata/GameMap";

    private static GameMapMetaManager _instance;

    private readonly GameMapMeta _meta = new GameMapMeta();
    private readonly Dictionary<int, LockMeta> _lockMetas = new Dictionary<int, LockMeta>();

    public static GameMapMetaManager Instance
    {
        get { return _instance ?? (_instance = new GameMapMetaManager()); }
    }

    private GameMapMetaManager()
    {
        var asset = (TextAsset)Resources.Load(MetaPath, typeof(TextAsset));
        var table = (Hashtable)JSON.JsonDecode(asset.text);
        foreach (Hashtable chapter in (ArrayList)table["Chapters"])
        {
            var sectors = ((ArrayList)chapter["Sectors"]).Cast<Hashtable>()
                .Select(s => new MapSectorMeta(JsonUtils.TryParseInt(s, "LastLevelIndex", 0), ParseLock((Hashtable)s["Lock"])))
                .ToList();
            _meta.Chapters.Add(sectors);
            _meta.Sectors.AddRange(sectors);
        }
        foreach (var sector in _meta.Sectors)
        {
            _lockMetas[sector.LastLevelIndex] = sector.EndSectorLockInfo;
        }
        foreach (Hashtable bonus in (ArrayList)table["BonusLevels"])
        {
            _meta.BonusLevels.Add(new BonusLevelMeta(JsonUtils.TryParseInt(bonus, "LevelId", 0),
                JsonUtils.TryParseInt(bonus, "AfterLevelId", 0), ParseLock((Hashtable)bonus["Lock"])));
        }
        foreach (DictionaryEntry award in (Hashtable)table["Awards"])
        {
            var stars = (Hashtable)award.Value;
            _meta.Awards[int.Parse(award.Key.ToString())] = new LevelAwardMeta((string)stars["Id"], JsonUtils.TryParseInt(stars, "Star1Count", 0),
                JsonUtils.TryParseInt(stars, "Star2Count", 0), JsonUtils.TryParseInt(stars, "Star3Count", 0));
        }
    }

    public GameMapMeta Meta
    {
        get { return _meta; }
    }

    public int ChaptersCount
    {
        get { return _meta.Chapters.Count; }
    }

    /// <summary>
    /// The last level on the map's path.
    /// </summary>
    public int LastLevel
    {
        get { return _meta.Sectors.Last().LastLevelIndex; }
    }

    /// <summary>
    /// Every lock, by the level it follows.
    /// </summary>
    public Dictionary<int, LockMeta> LockMetas
    {
        get { return _lockMetas; }
    }

    public List<BonusLevelMeta> BonusLevels
    {
        get { return _meta.BonusLevels; }
    }

    public bool LevelIsBonus(int level)
    {
        return _meta.BonusLevels.Any(b => b.LevelId == level);
    }

    /// <summary>
    /// The bonus level's number among the bonus levels, from 1.
    /// </summary>
    public int GetBonusLevelNumber(int level)
    {
        return _meta.BonusLevels.FindIndex(b => b.LevelId == level) + 1;
    }

    /// <summary>
    /// The chapter that holds the level, from 1: chapter 0, the tutorial, has no island and no levels
    /// on the map. A bonus level belongs to the chapter of the level it follows.
    /// </summary>
    public int GetChapterForLevel(int level)
    {
        var bonus = _meta.BonusLevels.FirstOrDefault(b => b.LevelId == level);
        var pathLevel = bonus != null ? bonus.AfterLevelId : level;
        var chapter = _meta.Chapters.FindIndex(c => c.Any(s => s.LastLevelIndex >= pathLevel));
        return chapter < 0 ? _meta.Chapters.Count - 1 : chapter;
    }

    /// <summary>
    /// The sector, from 1, that holds the level.
    /// </summary>
    public int GetSectorForLevel(int level)
    {
        var sector = _meta.Sectors.FindIndex(s => s.LastLevelIndex >= level);
        return (sector < 0 ? _meta.Sectors.Count - 1 : sector) + 1;
    }

    /// <summary>
    /// The chapter's locks, by the level each follows.
    /// </summary>
    public Dictionary<int, LockMeta> GetChapterLocks(int chapter)
    {
        return _meta.Chapters[chapter].ToDictionary(s => s.LastLevelIndex, s => s.EndSectorLockInfo);
    }

    /// <summary>
    /// The lock after the level, or the lock of a bonus level.
    /// </summary>
    public LockMeta GetLockMeta(int level)
    {
        var bonus = _meta.BonusLevels.FirstOrDefault(b => b.LevelId == level);
        if (bonus != null)
        {
            return bonus.UnlockInfo;
        }
        LockMeta lockMeta;
        return _lockMetas.TryGetValue(level, out lockMeta) ? lockMeta : null;
    }

    private static LockMeta ParseLock(Hashtable table)
    {
        return new LockMeta(JsonUtils.TryParseInt(table, "StarsAmount", 0), JsonUtils.TryParseInt(table, "UnlockCost", 0),
            JsonUtils.TryParseInt(table, "ViewId", 0));
    }
}
