/// <summary>
/// The game's database (Candy.sqdb in the data path), the only place that creates it.
/// </summary>
public class GameDbController
{
    private static GameDbController _instance;
    private static readonly object _lock = new object();

    private readonly DbAccess _db = new DbAccess();

    public static GameDbController Instance
    {
        get
        {
            lock (_lock)
            {
                return _instance ?? (_instance = new GameDbController());
            }
        }
    }

    private GameDbController()
    {
        _db.OpenDB("Candy.sqdb");
        _db.SafeCreateTable("Levels",
            new[] { "LevelId", "IsBonus", "Score", "StarsCount", "IsPassed", "LooseCount", "IsSynced", "PRIMARY KEY(LevelId, IsBonus)" },
            new[] { "INTEGER", "INTEGER", "INTEGER", "INTEGER", "INTEGER", "INTEGER", "INTEGER", "" });
    }

    /// <summary>
    /// The highest level (not bonus) the player has reached; 0 if none.
    /// </summary>
    public int GetLastUnlockedLevelIndex()
    {
        var reader = _db.ExecuteQuery("SELECT IFNULL(MAX(LevelId), 0) FROM Levels WHERE IsBonus = 0");
        var result = reader.Read() ? reader.GetInt32(0) : 0;
        reader.Close();
        return result;
    }
}
