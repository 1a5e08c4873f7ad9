using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The player's saved state in the local database: money, inventory, levels, friends' profiles and
/// progress, and the string and event queues. The only creator of the database.
/// </summary>
public class GameDbController
{
    private const string DbName = "Candy.sqdb";

    private static readonly object _instanceLock = new object();
    private static GameDbController _instance;

    private readonly DbAccess _db = new DbAccess();

    /// <summary>
    /// Raised with the item's id when an inventory amount changes.
    /// </summary>
    public event Action<string> UpdateInventoryAction;

    public static GameDbController Instance
    {
        get
        {
            lock (_instanceLock)
            {
                return _instance ?? (_instance = new GameDbController());
            }
        }
    }

    private GameDbController()
    {
        _db.OpenDB(DbName);
        CreateTables();
    }

    private void CreateTables()
    {
        _db.Execute("CREATE TABLE IF NOT EXISTS Levels (LevelId INTEGER PRIMARY KEY, IsBonus INTEGER, Score INTEGER, StarsCount INTEGER, IsPassed INTEGER, LooseCount INTEGER, IsSynced INTEGER)");
        _db.Execute("CREATE TABLE IF NOT EXISTS Inventory (ItemId TEXT PRIMARY KEY, Amount INTEGER, SyncedAmount INTEGER)");
        _db.Execute("CREATE TABLE IF NOT EXISTS Money (Id INTEGER PRIMARY KEY, Amount INTEGER, SyncedAmount INTEGER)");
        _db.Execute("CREATE TABLE IF NOT EXISTS FriendsInfo (UserId TEXT PRIMARY KEY, FirstName TEXT, Photo TEXT)");
        _db.Execute("CREATE TABLE IF NOT EXISTS FriendsProgress (UserId TEXT, LevelId INTEGER, Score INTEGER, StarsCount INTEGER, PRIMARY KEY (UserId, LevelId))");
        _db.Execute("CREATE TABLE IF NOT EXISTS StringQueue (Id INTEGER PRIMARY KEY AUTOINCREMENT, Kind TEXT, Value TEXT)");
        _db.Execute("CREATE TABLE IF NOT EXISTS Player (Key TEXT PRIMARY KEY, Value TEXT)");
        _db.Execute("CREATE TABLE IF NOT EXISTS AppFlags (Name TEXT PRIMARY KEY, Value INTEGER)");
        _db.Execute("CREATE TABLE IF NOT EXISTS Inaps (ProductId TEXT, Receipt TEXT, Status TEXT, Time INTEGER)");
        _db.Execute("INSERT OR IGNORE INTO Money VALUES (1, 0, 0)");
        // The first level is always open.
        _db.Execute("INSERT OR IGNORE INTO Levels VALUES (1, 0, 0, 0, 0, 0, 0)");
    }

    #region Money

    public int GetMoney()
    {
        return ReadInt("SELECT Amount FROM Money WHERE Id = 1");
    }

    public int GetLastSyncedMoney()
    {
        return ReadInt("SELECT SyncedAmount FROM Money WHERE Id = 1");
    }

    /// <summary>
    /// Adds to the balance; a synced amount is also added to the amount the server knows.
    /// </summary>
    public void AddMoney(int amount, bool synced)
    {
        _db.ExecuteWithValues("UPDATE Money SET Amount = Amount + @p0, SyncedAmount = SyncedAmount + @p1 WHERE Id = 1",
            Values(amount, synced ? amount : 0));
    }

    /// <summary>
    /// Sets the balance and the amount the server knows; a synced money of -1 keeps the latter.
    /// </summary>
    public void UpdateMoney(int money, int syncedMoney)
    {
        _db.ExecuteWithValues("UPDATE Money SET Amount = @p0, SyncedAmount = @p1 WHERE Id = 1",
            Values(money, syncedMoney == -1 ? GetLastSyncedMoney() : syncedMoney));
    }

    #endregion

    #region Inventory

    public int CountInInventory(string itemId)
    {
        return ReadInt("SELECT Amount FROM Inventory WHERE ItemId = @p0", itemId);
    }

    /// <summary>
    /// Takes the amount of the item if there is enough of it.
    /// </summary>
    public bool GetFromInventory(string itemId, int amount)
    {
        if (CountInInventory(itemId) < amount)
        {
            return false;
        }
        AddToInventory(itemId, -amount, false);
        return true;
    }

    public void AddToInventory(string itemId, int amount, bool synced)
    {
        _db.ExecuteWithValues("INSERT OR IGNORE INTO Inventory VALUES (@p0, 0, 0)", Values(itemId));
        _db.ExecuteWithValues("UPDATE Inventory SET Amount = Amount + @p0, SyncedAmount = SyncedAmount + @p1 WHERE ItemId = @p2",
            Values(amount, synced ? amount : 0, itemId));
        OnInventoryUpdated(itemId);
    }

    public void SetAmountInInventory(string itemId, int amount, int syncedAmount)
    {
        _db.ExecuteWithValues("INSERT OR REPLACE INTO Inventory VALUES (@p0, @p1, @p2)", Values(itemId, amount, syncedAmount));
        OnInventoryUpdated(itemId);
    }

    public List<SyncInventoryInfo> GetFullInventory()
    {
        return Read("SELECT ItemId, Amount, Amount - SyncedAmount FROM Inventory", r =>
            new SyncInventoryInfo(r.GetString(0), Convert.ToInt32(r[1]), Convert.ToInt32(r[2])));
    }

    /// <summary>
    /// The listeners are views, told at once on the main thread; the sync changes the inventory on a
    /// worker thread, which hands the call on to the main thread.
    /// </summary>
    private void OnInventoryUpdated(string itemId)
    {
        var handler = UpdateInventoryAction;
        if (handler != null && ActionQueue.IsMainThread)
        {
            handler(itemId);
        }
        else if (handler != null)
        {
            ActionQueue.Instance.AddAction(() => handler(itemId));
        }
    }

    #endregion

    #region Levels

    public LevelInfo GetLevelInfo(int level)
    {
        return Read("SELECT * FROM Levels WHERE LevelId = @p0", ReadLevelInfo, level).FirstOrDefault();
    }

    /// <summary>
    /// Saves a level's result. A saved score or star count is never lowered, a passed level stays
    /// passed and the losses are kept.
    /// </summary>
    public void UpdateLevelInfo(LevelInfo info, bool synced = true)
    {
        _db.ExecuteWithValues("INSERT OR IGNORE INTO Levels VALUES (@p0, 0, 0, 0, 0, 0, 0)", Values(info.LevelId));
        _db.ExecuteWithValues("UPDATE Levels SET Score = MAX(Score, CAST(@p0 AS INTEGER)), StarsCount = MAX(StarsCount, CAST(@p1 AS INTEGER)), IsPassed = MAX(IsPassed, CAST(@p2 AS INTEGER)), " +
            "IsBonus = @p3, IsSynced = @p4 WHERE LevelId = @p5",
            Values(info.Score, info.StarsCount, info.IsPassed ? 1 : 0, info.IsBonus ? 1 : 0, synced ? 1 : 0, info.LevelId));
    }

    public void UpdateLevelInfos(List<LevelInfo> infos)
    {
        foreach (var info in infos)
        {
            UpdateLevelInfo(info);
        }
    }

    public void IncrementLevelLooses(int level)
    {
        _db.ExecuteWithValues("UPDATE Levels SET LooseCount = LooseCount + 1 WHERE LevelId = @p0", Values(level));
    }

    /// <summary>
    /// The highest open level that is not a bonus level.
    /// </summary>
    public int GetLastUnlockedLevelIndex()
    {
        return ReadInt("SELECT IFNULL(MAX(LevelId), 0) FROM Levels WHERE IsBonus = 0");
    }

    public int GetTotalStars()
    {
        return ReadInt("SELECT IFNULL(SUM(StarsCount), 0) FROM Levels");
    }

    public List<LevelInfo> GetUnlockedLevelsInfos()
    {
        return Read("SELECT * FROM Levels ORDER BY LevelId", ReadLevelInfo);
    }

    public List<LevelInfo> GetPlayerLevelsInfos(int from, int to)
    {
        return Read("SELECT * FROM Levels WHERE LevelId >= @p0 AND LevelId <= @p1 ORDER BY LevelId", ReadLevelInfo, from, to);
    }

    public List<LevelInfo> GetUnsyncedLevelsInfos()
    {
        return Read("SELECT * FROM Levels WHERE IsSynced = 0 ORDER BY LevelId", ReadLevelInfo);
    }

    public void SetLevelsToSynced()
    {
        _db.Execute("UPDATE Levels SET IsSynced = 1");
    }

    /// <summary>
    /// Forgets every level but the first.
    /// </summary>
    public void ClearProgress()
    {
        _db.DeleteContents("Levels");
        CreateTables();
    }

    /// <summary>
    /// Forgets the money's and inventory's changes not yet synced and the awards stored to be shown:
    /// on a change of user they are the old user's.
    /// </summary>
    public void ClearUnsyncedChanges()
    {
        _db.Execute("UPDATE Money SET Amount = SyncedAmount");
        _db.Execute("UPDATE Inventory SET Amount = SyncedAmount");
        _db.Execute("DELETE FROM StringQueue WHERE Kind = 'string'");
    }

    private static LevelInfo ReadLevelInfo(SqliteDataReader r)
    {
        return new LevelInfo(Convert.ToInt32(r["LevelId"]), Convert.ToInt32(r["Score"]), Convert.ToInt32(r["StarsCount"]),
            Convert.ToInt32(r["IsPassed"]) == 1, Convert.ToInt32(r["IsBonus"]) == 1, Convert.ToInt32(r["LooseCount"]));
    }

    #endregion

    #region Friends

    public void UpdateFriendInfos(SocialUserInfo[] infos)
    {
        foreach (var info in infos)
        {
            _db.ExecuteWithValues("INSERT OR REPLACE INTO FriendsInfo VALUES (@p0, @p1, @p2)", Values(info.Id, info.FirstName, info.GetActualPhoto));
        }
    }

    public SocialUserInfo GetFriendInfo(string id)
    {
        return Read("SELECT * FROM FriendsInfo WHERE UserId = @p0", r => ReadFriendInfo(r, 0), id).FirstOrDefault();
    }

    public void UpdateFriendLevelInfos(string friendId, List<LevelInfo> infos)
    {
        foreach (var info in infos)
        {
            _db.ExecuteWithValues("INSERT OR REPLACE INTO FriendsProgress VALUES (@p0, @p1, @p2, @p3)",
                Values(friendId, info.LevelId, info.Score, info.StarsCount));
        }
    }

    public Dictionary<string, List<LevelInfo>> GetAllFriendLevelInfos()
    {
        return Read("SELECT * FROM FriendsProgress", r => new KeyValuePair<string, LevelInfo>(r.GetString(0), ReadFriendLevel(r)))
            .GroupBy(p => p.Key)
            .ToDictionary(g => g.Key, g => g.Select(p => p.Value).ToList());
    }

    /// <summary>
    /// The friends who played the level with their results, best score first.
    /// </summary>
    public List<KeyValuePair<LevelInfo, SocialUserInfo>> GetFriendsLevelInfosWithProfiles(int level, int maxCount)
    {
        return Read("SELECT p.*, i.* FROM FriendsProgress p JOIN FriendsInfo i ON i.UserId = p.UserId WHERE p.LevelId = @p0 ORDER BY p.Score DESC LIMIT CAST(@p1 AS INTEGER)",
            r => new KeyValuePair<LevelInfo, SocialUserInfo>(ReadFriendLevel(r), ReadFriendInfo(r, 4)), level, maxCount);
    }

    /// <summary>
    /// Each friend at the highest level they reached, keyed by that level.
    /// </summary>
    public Dictionary<int, KeyValuePair<LevelInfo, SocialUserInfo>> GetBestFriendsProgress()
    {
        return Read("SELECT p.*, i.* FROM FriendsProgress p JOIN FriendsInfo i ON i.UserId = p.UserId " +
            "WHERE p.LevelId = (SELECT MAX(LevelId) FROM FriendsProgress WHERE UserId = p.UserId)",
            r => new KeyValuePair<LevelInfo, SocialUserInfo>(ReadFriendLevel(r), ReadFriendInfo(r, 4)))
            .GroupBy(f => f.Key.LevelId)
            .ToDictionary(g => g.Key, g => g.First());
    }

    private static LevelInfo ReadFriendLevel(SqliteDataReader r)
    {
        return new LevelInfo(Convert.ToInt32(r[1]), Convert.ToInt32(r[2]), Convert.ToInt32(r[3]));
    }

    private static SocialUserInfo ReadFriendInfo(SqliteDataReader r, int first)
    {
        return new SocialUserInfo(r.GetString(first), r.GetString(first + 1), r.GetString(first + 2));
    }

    #endregion

    #region Queues

    public void PushString(string s)
    {
        _db.ExecuteWithValues("INSERT INTO StringQueue (Kind, Value) VALUES ('string', @p0)", Values(s));
    }

    /// <summary>
    /// Takes the oldest string off the queue; null when there is none.
    /// </summary>
    public string PopString()
    {
        var first = Read("SELECT Id, Value FROM StringQueue WHERE Kind = 'string' ORDER BY Id LIMIT 1", r => new KeyValuePair<long, string>(Convert.ToInt64(r[0]), r.GetString(1))).FirstOrDefault();
        _db.ExecuteWithValues("DELETE FROM StringQueue WHERE Id = @p0", Values(first.Key));
        return first.Value;
    }

    public void PushUnsyncedEvent(string e)
    {
        _db.ExecuteWithValues("INSERT INTO StringQueue (Kind, Value) VALUES ('event', @p0)", Values(e));
    }

    #endregion

    /// <summary>
    /// Makes the database anew: with clear, its tables are emptied; otherwise the file is deleted
    /// and created again where the data path now is.
    /// </summary>
    public void ReinitDB(bool clear)
    {
        if (clear)
        {
            foreach (var table in new[] { "Levels", "Inventory", "Money", "FriendsInfo", "FriendsProgress", "StringQueue", "Player", "AppFlags", "Inaps" })
            {
                _db.DeleteContents(table);
            }
        }
        else
        {
            _db.CloseSqlConnections();
            SqliteConnection.ClearAllPools();
            File.Delete(Path.Combine(Application.persistentDataPath, DbName));
            _db.OpenDB(DbName);
        }
        CreateTables();
    }

    /// <summary>
    /// Closes this thread's connection.
    /// </summary>
    public void Close()
    {
        _db.CloseSqlConnection();
    }

    public void CloseAll()
    {
        _db.CloseSqlConnections();
    }

    private int ReadInt(string query, params object[] values)
    {
        return Read(query, r => Convert.ToInt32(r[0]), values).FirstOrDefault();
    }

    private List<T> Read<T>(string query, Func<SqliteDataReader, T> read, params object[] values)
    {
        var result = new List<T>();
        var reader = _db.ExecuteQueryWithValues(query, Values(values));
        while (reader.Read())
        {
            result.Add(read(reader));
        }
        reader.Close();
        return result;
    }

    private static List<string> Values(params object[] values)
    {
        return values.Select(v => v == null ? null : v.ToString()).ToList();
    }
}
