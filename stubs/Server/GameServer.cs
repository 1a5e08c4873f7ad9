// Stand-in for the game's server: the routes the game's requests post to, on http://127.0.0.1:<port>/, with each user's state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Server
{
    /// <summary>
    /// Answers form POSTs (url-encoded, "p[a][b]" keys) with JSON, one request at a time. Signed routes
    /// need the uid and the auth key that Auth/checkToken/ gave that uid. A failure is answered
    /// {"error":"..."}; a success never holds the word "error", since the game checks for it.
    /// </summary>
    public class GameServer : IDisposable
    {
        /// <summary>Mail item types, as MailItemType numbers them (3, the daily bonus, is never sent here).</summary>
        public const int LifeItem = 1;
        public const int AwardItem = 2;

        /// <summary>The error log route, under Url.</summary>
        public const string LogRoute = "Log/";

        public const int DefaultMaxLifes = 5;

        /// <summary>The money granted on a user's first sync, answered as mobile_award.</summary>
        public const int SignInBonus = 50;

        /// <summary>The daily bonus by day of an unbroken run of days: award id and count.</summary>
        public static readonly KeyValuePair<string, int>[] DailyBonuses =
        {
            new KeyValuePair<string, int>("money", 100),
            new KeyValuePair<string, int>("booster3", 1),
            new KeyValuePair<string, int>("booster7", 1),
            new KeyValuePair<string, int>("booster4", 1),
            new KeyValuePair<string, int>("bonus2", 2)
        };

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, User> _users = new Dictionary<string, User>();
        private readonly HashSet<string> _paidReceipts = new HashSet<string>();
        private readonly HashSet<string> _usedReceipts = new HashSet<string>();

        /// <summary>Where a line is written for each request answered: standard output when run as a program.</summary>
        private TextWriter _log = TextWriter.Null;

        /// <summary>The fields of every error log posted, in order.</summary>
        public readonly List<Dictionary<string, string>> LoggedErrors = new List<Dictionary<string, string>>();

        /// <summary>The server's clock (UTC); a test may replace it to pass days.</summary>
        public Func<DateTime> Clock = () => DateTime.UtcNow;

        /// <summary>A sync from a client_version lower than this is answered update_required; null: none is.</summary>
        public Version MinClientVersion;

        /// <summary>The update_required answered then: 2 requires the update, 1 offers it.</summary>
        public int UpdateRequired = 2;

        public int Port { get; private set; }

        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>Arguments: the port (8080), the minimum client version (none), the update_required below it (2).</summary>
        public static void Main(string[] args)
        {
            var server = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
            server.MinClientVersion = args.Length > 1 ? new Version(args[1]) : null;
            server.UpdateRequired = args.Length > 2 ? int.Parse(args[2]) : 2;
            server._log = Console.Out;
            Console.WriteLine("Game server stand-in on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts listening on the port, or on a free loopback port when it is 0.</summary>
        public static GameServer Start(int port = 0)
        {
            var server = new GameServer();
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            server.Port = port;
            server._listener.Prefixes.Add(server.Url);
            server._listener.Start();
            new Thread(server.Listen) { IsBackground = true }.Start();
            return server;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>Makes the store receipt count as paid, once.</summary>
        public void SetReceiptPaid(string receipt)
        {
            lock (_users)
            {
                _paidReceipts.Add(receipt);
            }
        }

        /// <summary>A friend's request for a life: it waits in the user's mail requests. False if asked already today.</summary>
        public bool RequestLife(string fromUid, string toUid)
        {
            lock (_users)
            {
                var from = GetUser(fromUid);
                if (from.LifeRequestUsers.Contains(toUid))
                {
                    return false;
                }
                from.LifeRequestUsers.Add(toUid);
                GetUser(toUid).Requests.Add(new MailItem(fromUid, Now, LifeItem, 0, null));
                return true;
            }
        }

        /// <summary>A friend's gift of a life: it waits in the user's inbox. False if given already today.</summary>
        public bool PresentLife(string fromUid, string toUid)
        {
            lock (_users)
            {
                var from = GetUser(fromUid);
                if (from.LifePresented.Contains(toUid))
                {
                    return false;
                }
                from.LifePresented.Add(toUid);
                GetUser(toUid).Inbox.Add(new MailItem(fromUid, Now, LifeItem, 0, null));
                return true;
            }
        }

        /// <summary>An award sent to the user by mail; it is credited when accepted.</summary>
        public void SendAward(string fromUid, string toUid, string awardId, int count)
        {
            lock (_users)
            {
                var award = new Dictionary<string, int> { { awardId, count } };
                GetUser(toUid).Inbox.Add(new MailItem(fromUid, Now, AwardItem, 0, award));
            }
        }

        private int Now
        {
            get { return (int)(Clock() - new DateTime(1970, 1, 1)).TotalSeconds; }
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var form = new Dictionary<string, string>();
                foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var at = pair.IndexOf('=');
                    form[WebUtility.UrlDecode(at < 0 ? pair : pair.Substring(0, at))] = at < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(at + 1));
                }
                var route = context.Request.Url.AbsolutePath.TrimStart('/');
                object reply;
                lock (_users)
                {
                    try
                    {
                        reply = Answer(route, form);
                    }
                    catch (FormatException)
                    {
                        reply = Error("bad field");
                    }
                }
                Print(route, form, reply);
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply ?? Error("no such route")));
                try
                {
                    context.Response.StatusCode = reply == null ? 404 : 200;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client went away; the next request is served all the same.
                }
            }
        }

        /// <summary>Writes the route, the user (after the platform, when posted) and whether the reply is an error.</summary>
        private void Print(string route, Dictionary<string, string> form, object reply)
        {
            var user = new[] { "uid", "user_id", "userId" }.Select(k => Field(form, k)).FirstOrDefault(u => u != string.Empty) ?? "-";
            var platform = Field(form, "platform");
            object error = "no such route";
            var answer = reply as Dictionary<string, object>;
            var failed = answer == null || answer.TryGetValue("error", out error);
            _log.WriteLine(route + " " + (platform == string.Empty ? string.Empty : platform + " ") + "user " + user + ": " + (failed ? "error " + error : "ok"));
        }

        /// <summary>The reply to a route, or null when there is no such route.</summary>
        private object Answer(string route, Dictionary<string, string> form)
        {
            switch (route)
            {
                case "Auth/checkToken/":
                    return CheckToken(Field(form, "token"), Field(form, "user_id"));
                case "Payment/ios/":
                    return CheckReceipt(Field(form, "receipt"));
                case LogRoute:
                    LoggedErrors.Add(form);
                    return Success();
            }
            var signed = new[]
            {
                "Synchronization/synchronize/", "Game/getDailyBonus/", "Mail/get/", "Mail/requestLife/", "Mail/presentLife/",
                "Mail/acceptItem/", "Mail/acceptItemAll/", "Mail/flushRequestItem/", "Mail/flushRequests/"
            };
            if (!signed.Contains(route))
            {
                return null;
            }
            var uid = Field(form, "uid");
            User user;
            if (!_users.TryGetValue(uid, out user) || user.AuthKey == null || user.AuthKey != Field(form, "key"))
            {
                return Error("auth");
            }
            user.StartDay(Clock().Date);
            switch (route)
            {
                case "Synchronization/synchronize/":
                    return Synchronize(uid, user, form);
                case "Game/getDailyBonus/":
                    return GetDailyBonus(user, Int(form, "p[dailyBonus]"));
                case "Mail/get/":
                    return new Dictionary<string, object> { { "post", user.Post() } };
                case "Mail/requestLife/":
                    return new Dictionary<string, object> { { "sendedUsers", Under(form, "userIds").Select(p => p.Value).Where(to => RequestLife(uid, to)).ToList() } };
                case "Mail/presentLife/":
                    return new Dictionary<string, object> { { "sendedUsers", Under(form, "userIds").Select(p => p.Value).Where(to => PresentLife(uid, to)).ToList() } };
                case "Mail/acceptItem/":
                    return Accept(user, user.Inbox.Where(i => i.UserId == Field(form, "p[userId]") && i.ItemType == Int(form, "p[itemType]")
                        && i.ItemId == Int(form, "p[itemId]") && i.Time == Int(form, "p[time]")).Take(1).ToList());
                case "Mail/acceptItemAll/":
                    return Accept(user, user.Inbox.ToList());
                case "Mail/flushRequestItem/":
                    return Flush(uid, user, user.Requests.Where(r => r.UserId == Field(form, "p[userId]") && r.ItemType == Int(form, "p[itemType]")
                        && r.Time == Int(form, "p[time]")).Take(1).ToList());
                default:
                    return Flush(uid, user, user.Requests.ToList());
            }
        }

        private object CheckToken(string token, string uid)
        {
            if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(uid))
            {
                return Error("token");
            }
            var user = GetUser(uid);
            user.AuthKey = Guid.NewGuid().ToString("N");
            return new Dictionary<string, object> { { "success", 1 }, { "authkey", user.AuthKey } };
        }

        private object CheckReceipt(string receipt)
        {
            var status = string.IsNullOrEmpty(receipt) ? "invalid"
                : _usedReceipts.Contains(receipt) ? "dup"
                : _paidReceipts.Contains(receipt) ? "success" : "fail";
            if (status == "success")
            {
                _usedReceipts.Add(receipt);
            }
            return new Dictionary<string, object> { { "status", status } };
        }

        /// <summary>
        /// Takes the posted money and inventory changes (deltas), lives, levels and friends, and answers
        /// the whole state: money, lives, levels of the user and of the friends known here, inventory, mail;
        /// on the user's first sync the sign-in bonus too, credited to the money.
        /// </summary>
        private object Synchronize(string uid, User user, Dictionary<string, string> form)
        {
            var signInBonus = user.Version == 0 ? SignInBonus : 0;
            user.Money += Int(form, "p[money][delta]") + signInBonus;
            if (form.ContainsKey("p[life][current]"))
            {
                user.Life = Int(form, "p[life][current]");
                user.LifeExtra = Math.Max(0, Int(form, "p[life][max]") - DefaultMaxLifes);
                var toRecover = Int(form, "p[life][timeToRecover]");
                user.TimerLife = toRecover > 0 ? Now + toRecover : 0;
            }
            user.Level = Math.Max(user.Level, Int(form, "p[level]"));
            user.Sector = Math.Max(user.Sector, Int(form, "p[sector]"));
            AddLevels(user.Levels, form, "levels");
            AddLevels(user.BonusLevels, form, "bonusLevels");
            foreach (var item in Under(form, "boosters").Where(p => p.Key[1] == "1"))
            {
                Credit(user, "booster" + item.Key[0], int.Parse(item.Value));
            }
            foreach (var item in Under(form, "bonuses").Where(p => p.Key[1] == "1"))
            {
                Credit(user, "bonus" + item.Key[0], int.Parse(item.Value));
            }
            var friendIds = Under(form, "friendIds").Select(p => p.Value).ToList();
            if (friendIds.Count > 0)
            {
                user.Friends = friendIds;
            }
            if (user.TimerLife > 0 && user.TimerLife <= Now)
            {
                user.Life = DefaultMaxLifes + user.LifeExtra;
                user.TimerLife = 0;
            }

            var game = new Dictionary<string, object>
            {
                { "money", user.Money },
                { "level", user.Level },
                { "sector", user.Sector },
                { "dailyBonus", user.DailyBonusDay(Clock().Date) },
                { "bonusLevels", user.BonusLevels.Keys.ToList() }
            };
            if (user.Life >= 0)
            {
                game["life"] = user.Life;
                game["lifeExtra"] = user.LifeExtra;
                game["timer_life"] = user.TimerLife;
            }
            var levels = new Dictionary<string, object> { { uid, user.Levels } };
            foreach (var friendId in user.Friends.Where(f => _users.ContainsKey(f) && f != uid))
            {
                levels[friendId] = _users[friendId].Levels;
            }
            user.Version++;
            var reply = new Dictionary<string, object>
            {
                { "version", user.Version },
                { "server", new Dictionary<string, object> { { "time", Now } } },
                { "game", game },
                { "inventory", user.Inventory },
                { "levels", levels },
                { "post", user.Post() }
            };
            if (signInBonus > 0)
            {
                reply["mobile_award"] = signInBonus;
            }
            if (MinClientVersion != null && new Version(Field(form, "client_version")) < MinClientVersion)
            {
                reply["update_required"] = UpdateRequired;
            }
            return reply;
        }

        /// <summary>Gives today's bonus once, when the day asked for is the one due.</summary>
        private object GetDailyBonus(User user, int day)
        {
            var today = Clock().Date;
            if (day <= 0 || day != user.DailyBonusDay(today))
            {
                return new Dictionary<string, object> { { "success", 0 } };
            }
            user.BonusDay = day;
            user.BonusDate = today;
            var bonus = DailyBonuses[day - 1];
            Credit(user, bonus.Key, bonus.Value);
            return new Dictionary<string, object> { { "success", 1 }, { "award", new Dictionary<string, int> { { bonus.Key, bonus.Value } } } };
        }

        /// <summary>Takes the items out of the inbox: a life each for life gifts, and their awards credited here.</summary>
        private object Accept(User user, List<MailItem> items)
        {
            if (items.Count == 0)
            {
                return new Dictionary<string, object> { { "success", 0 } };
            }
            var award = new Dictionary<string, int>();
            foreach (var item in items)
            {
                user.Inbox.Remove(item);
                foreach (var part in item.Award ?? new Dictionary<string, int>())
                {
                    Credit(user, part.Key, part.Value);
                    int count;
                    award.TryGetValue(part.Key, out count);
                    award[part.Key] = count + part.Value;
                }
            }
            var reply = new Dictionary<string, object> { { "success", 1 }, { "lifeCount", items.Count(i => i.ItemType == LifeItem) } };
            if (award.Count > 0)
            {
                reply["award"] = award;
            }
            return reply;
        }

        /// <summary>Answers requests: each friend who asked for a life is given one.</summary>
        private object Flush(string uid, User user, List<MailItem> requests)
        {
            if (requests.Count == 0)
            {
                return new Dictionary<string, object> { { "success", 0 } };
            }
            foreach (var request in requests)
            {
                user.Requests.Remove(request);
                if (request.ItemType == LifeItem)
                {
                    PresentLife(uid, request.UserId);
                }
            }
            return Success();
        }

        private void Credit(User user, string id, int count)
        {
            if (id == "money")
            {
                user.Money += count;
                return;
            }
            int amount;
            user.Inventory.TryGetValue(id, out amount);
            user.Inventory[id] = amount + count;
        }

        private static void AddLevels(Dictionary<int, int[]> levels, Dictionary<string, string> form, string node)
        {
            foreach (var field in Under(form, node))
            {
                var id = int.Parse(field.Key[0]);
                int[] record;
                if (!levels.TryGetValue(id, out record))
                {
                    levels[id] = record = new int[2];
                }
                var index = int.Parse(field.Key[1]);
                record[index] = Math.Max(record[index], int.Parse(field.Value));
            }
        }

        /// <summary>The fields under p[node]: the rest of each key split into its parts, with the value.</summary>
        private static List<KeyValuePair<string[], string>> Under(Dictionary<string, string> form, string node)
        {
            var prefix = "p[" + node + "][";
            return form.Where(f => f.Key.StartsWith(prefix))
                .Select(f => new KeyValuePair<string[], string>(f.Key.Substring(prefix.Length).TrimEnd(']').Split(new[] { "][" }, StringSplitOptions.None), f.Value))
                .ToList();
        }

        private static string Field(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : string.Empty;
        }

        private static int Int(Dictionary<string, string> form, string key)
        {
            int value;
            return int.TryParse(Field(form, key), out value) ? value : 0;
        }

        private User GetUser(string uid)
        {
            User user;
            if (!_users.TryGetValue(uid, out user))
            {
                _users[uid] = user = new User();
            }
            user.StartDay(Clock().Date);
            return user;
        }

        private static object Success()
        {
            return new Dictionary<string, object> { { "success", 1 } };
        }

        private static object Error(string code)
        {
            return new Dictionary<string, object> { { "error", code } };
        }

        private class MailItem
        {
            public readonly string UserId;
            public readonly int Time;
            public readonly int ItemType;
            public readonly int ItemId;
            public readonly Dictionary<string, int> Award;

            public MailItem(string userId, int time, int itemType, int itemId, Dictionary<string, int> award)
            {
                UserId = userId;
                Time = time;
                ItemType = itemType;
                ItemId = itemId;
                Award = award;
            }
        }

        private class User
        {
            public string AuthKey;
            public int Version;
            public int Money;
            public int Life = -1;
            public int LifeExtra;
            public int TimerLife;
            public int Level;
            public int Sector;
            public int BonusDay;
            public DateTime BonusDate;
            public DateTime Day;
            public List<string> Friends = new List<string>();
            public readonly Dictionary<int, int[]> Levels = new Dictionary<int, int[]>();
            public readonly Dictionary<int, int[]> BonusLevels = new Dictionary<int, int[]>();
            public readonly Dictionary<string, int> Inventory = new Dictionary<string, int>();
            public readonly List<MailItem> Inbox = new List<MailItem>();
            public readonly List<MailItem> Requests = new List<MailItem>();
            public readonly List<string> LifeRequestUsers = new List<string>();
            public readonly List<string> LifePresented = new List<string>();

            /// <summary>Who was asked for a life and who was given one count for one day.</summary>
            public void StartDay(DateTime today)
            {
                if (Day != today)
                {
                    Day = today;
                    LifeRequestUsers.Clear();
                    LifePresented.Clear();
                }
            }

            /// <summary>The day of the bonus due today (the run goes on from yesterday's), or 0 when taken.</summary>
            public int DailyBonusDay(DateTime today)
            {
                if (BonusDate == today)
                {
                    return 0;
                }
                return BonusDate == today.AddDays(-1) ? BonusDay % DailyBonuses.Length + 1 : 1;
            }

            public Dictionary<string, object> Post()
            {
                return new Dictionary<string, object>
                {
                    { "inbox", Inbox.Select(i => new Dictionary<string, object> { { "userId", i.UserId }, { "time", i.Time }, { "itemType", i.ItemType }, { "itemId", i.ItemId } }).ToList() },
                    { "requests", Requests.Select(r => new Dictionary<string, object> { { "userId", r.UserId }, { "time", r.Time }, { "itemType", r.ItemType } }).ToList() },
                    { "lifeRequestUsers", LifeRequestUsers },
                    { "ticketRequestUsers", new List<string>() },
                    { "tickets", new List<string>() },
                    { "lifePresented", LifePresented }
                };
            }
        }
    }
}
