/*
 * Turns a decoded JSON sync response into typed fields. Each section (inventory, levels, server,
 * game, post) is read only if its key exists. Missing scalars get defaults, where -1 marks money,
 * lives, level, sector or mobile award as not sent, and consumers test for >= 0 or > 0. Numbers go
 * through int.Parse, so a malformed value throws, and SyncGameRequest.OnComplete reports that as a
 * sync exception.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SyncData
{
    public class GameData
    {
        public int Lifes;
        public int LifesExtra;
        public int TimeToRecoverAllLifes;
        public int Money;
        public int Level;
        public int Sector;
        public int DailyBonus;
    }

    public readonly Dictionary<string, int> InventoryItems = new Dictionary<string, int>();
    public readonly Dictionary<string, List<LevelInfo>> UsersProgress = new Dictionary<string, List<LevelInfo>>();
    public readonly List<int> UnockedBonusLevels = new List<int>();
    public GameData Game;
    public Mail Mail;
    public int MobileAwardGold;
    public int UpdateRequired;
    public int Version;
    public int ServerTime;

    public SyncData()
    {
    }

    public SyncData(object jsonObj)
    {
        var data = jsonObj.ForceGetHashtable(); 

        Version = TryParseInt(data, "version", 0);

        if (data.ContainsKey("inventory"))
        {
            var json = data["inventory"].ForceGetHashtable();

            foreach (var key in json.Keys)
            {
                // Values are parsed with int.Parse, so a non-integer amount throws and aborts the
                // whole parse.
                InventoryItems.Add(key.ToString(), int.Parse(json[key].ToString()));
            }
        }

        if (data.ContainsKey("levels"))
        {
            var json = data["levels"].ForceGetHashtable();
            // Each key is a user id, and its table maps level ids to [score, stars] arrays.
            foreach (var fbId in json.Keys)
            {
                var levelInfos = new List<LevelInfo>();

                var userLevels = json[fbId].ForceGetHashtable();

                foreach (var key in userLevels.Keys)
                {
                    var record = userLevels[key] as ArrayList;

                    // A record needs at least two elements and a non-null first one; anything else
                    // is skipped silently.
                    if (record != null && !(record.Count < 2) && record[0] != null)
                    {
                        int score = 0;
                        int starsCount = 0;
                        int.TryParse(record[0].ToString(), out score);
                        int.TryParse(record[1].ToString(), out starsCount);

                        // A record where either number failed to parse is left at 0 and dropped,
                        // as are records with zero score or stars.
                        if (score > 0 && starsCount > 0)
                        {
                            levelInfos.Add(new LevelInfo(int.Parse(key.ToString()), score, starsCount));
                        }
                    }
                }

                // A user with no valid records still gets an entry, with an empty list.
                UsersProgress.Add(fbId.ToString(), levelInfos);
            }
        }

        if (data.ContainsKey("server"))
        {
            var json = data["server"].ForceGetHashtable();

            ServerTime = TryParseInt(json, "time", 0);
        }

        // -1 means the key was absent; SyncGameService acts on it only when it is greater than 0.
        MobileAwardGold = TryParseInt(data, "mobile_award", -1);
        UpdateRequired = TryParseInt(data, "update_required", 0);

        if (data.ContainsKey("game"))
        {
            var json = data["game"].ForceGetHashtable();

            Game = new GameData();
            Game.Money = TryParseInt(json, "money", -1);
            Game.Lifes = TryParseInt(json, "life", -1);
            Game.LifesExtra = TryParseInt(json, "lifeExtra", -1);
            Game.TimeToRecoverAllLifes = TryParseInt(json, "timer_life", 0);
            Game.DailyBonus = TryParseInt(json, "dailyBonus", 0);

            Game.Level = TryParseInt(json, "level", -1);
            Game.Sector = TryParseInt(json, "sector", -1);

            if (json.ContainsKey("bonusLevels"))
            {
                var levels = json["bonusLevels"] as ArrayList;

                foreach (var level in levels) {
                    // Each entry is parsed with int.Parse, so a non-numeric level id throws.
                    UnockedBonusLevels.Add(int.Parse(level.ToString()));
                }
            }
        }

        if (data.Contains("post")) {
            // Mail is built from the whole response table, not just the "post" entry.
            Mail = new Mail(data);
        }
    }

    /// <summary>
    /// Despite its name, this only supplies a default when the key is absent; a present but
    /// non-integer value makes int.Parse throw.
    /// </summary>
    private int TryParseInt(Hashtable table, string key, int defaultVal)
    {
        return table.ContainsKey(key) ? int.Parse(table[key].ToString()) : defaultVal;
    }
}
