// Stand-in for the game's servers (game server and A/B back office): a plain HTTP server on 127.0.0.1 that keeps what the game sends, per user, in a file, and answers from it; only a test's own calls (AddPersonalReward, AddHillClimbEvent) put a personal reward or a hill climb event on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Routes are the paths after the API version ("user/create", "progress/all/get", "dm/group", "rule/insert"...).
    /// Every answer carries the status "s" the game reads (0 success, 1 error, 2 created).
    /// </summary>
    public sealed class LocalGameServer : IDisposable
    {
        public const string HostVariable = "DORBERO_SERVER_HOST";

        private readonly string _storePath;
        private readonly HttpListener _listener = new HttpListener();
        private JObject _store;

        /// <summary>The server the player or the test run started.</summary>
        internal static LocalGameServer Current;

        public string Host { get; private set; }

        public LocalGameServer(string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            _storePath = Path.Combine(dataFolder, "server.json");
            _store = File.Exists(_storePath) ? JObject.Parse(File.ReadAllText(_storePath)) : new JObject();
            foreach (var key in new[] {"users", "rules"})
                if (_store[key] == null) _store[key] = key == "users" ? new JObject() : new JArray();
        }

        /// <summary>Starts on a free loopback port and sets the variable the game reads its host from.</summary>
        public string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Host = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Host);
            _listener.Start();
            new Thread(Serve) {IsBackground = true, Name = "LocalGameServer"}.Start();
            Environment.SetEnvironmentVariable(HostVariable, Host);
            Current = this;
            Console.WriteLine($"[GameServer] listening on {Host}");
            return Host;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    var (code, answer) = Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body);
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.StatusCode = code;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception e) { Console.WriteLine("[GameServer] " + e.Message); context.Response.StatusCode = 500; }
                finally { context.Response.Close(); }
            }
        }

        /// <summary>Answers one request: HTTP code and body.</summary>
        public (int, string) Handle(string method, string path, string body)
        {
            var segments = path.Trim('/').Split('/');
            var version = Array.FindIndex(segments, s => s.Length > 1 && s[0] == 'v' && char.IsDigit(s[1]));
            if (version < 0) return method == "GET" && segments.All(string.IsNullOrEmpty) ? (200, "ok") : (404, "");
            var route = string.Join("/", segments.Skip(version + 1));
            var request = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
            Console.WriteLine($"[GameServer] {route} {body}");
            lock (_store)
            {
                var answer = Route(route, request);
                File.WriteAllText(_storePath, _store.ToString(Formatting.None));
                return (200, answer.ToString(Formatting.None));
            }
        }

        private JObject Route(string route, JObject request)
        {
            var users = (JObject)_store["users"];
            var id = (string)request["id"] ?? "";
            var user = users[id] as JObject;
            switch (route)
            {
                case "user/create":
                    if (user == null)
                    {
                        var did = (long?)request["did"] ?? 0;
                        user = new JObject {["did"] = did > 0 ? did : users.Count + 1, ["socials"] = request["soc"]};
                        users[id] = user;
                        return new JObject {["s"] = 2, ["id"] = id, ["did"] = user["did"]};
                    }
                    return new JObject {["s"] = 0, ["id"] = id, ["did"] = user["did"]};
                // Rules of the A/B back office: a rule holds its id, game id and groups.
                case "rule/insert":
                case "rule/update":
                    var rules = (JArray)_store["rules"];
                    rules.Where(r => (int)r["ruleId"] == (int)request["ruleId"]).ToList().ForEach(r => r.Remove());
                    rules.Add(request);
                    return new JObject {["s"] = 0};
                case "rule/get/all":
                    return new JObject {["s"] = 0, ["r"] = new JArray(_store["rules"].Where(r => (int?)r["gameId"] == (int?)request["gameId"]))};
            }
            if (user == null) return new JObject {["s"] = 1, ["m"] = "unknown user"};
            request.Remove("id");
            request.Remove("did");
            switch (route)
            {
                case "progress/all/replace":
                case "progress/all/merge":
                    user["progress"] = request;
                    return new JObject {["s"] = 0};
                case "progress/all/get":
                    var progress = (JObject)(user["progress"]?.DeepClone() ?? new JObject());
                    progress["s"] = 0;
                    return progress;
                case "dm/group":
                    return new JObject {["s"] = 0, ["r"] = new JArray(((JArray)_store["rules"]).Select(r => Group(r, (long)user["did"])))};
                // The treasure chest is a weekly event: the week of this server's clock, the seconds left in it, and the chests
                // the player reported received in it.
                case "reward/treasurechest/userlevel/set":
                    request["wn"] = Week(out _);
                    user[route] = request;
                    return new JObject {["s"] = 0};
                case "reward/treasurechest/get":
                    var week = Week(out var start);
                    var received = user["reward/treasurechest/userlevel/set"];
                    return new JObject {["s"] = 0, ["tc"] = new JObject {
                        ["cl"] = (int?)received?["wn"] == week ? received["cl"] : 0, ["wn"] = week,
                        ["et"] = (int)(start.AddDays(7) - DateTime.UtcNow).TotalSeconds,
                        ["cr"] = new JArray(Enumerable.Range(0, 7).Select(d => start.AddDays(d).Day))}};
                // Personal rewards that support put on the server for the player: the game asks for them and claims one by its id ("ser"),
                // which takes it off.
                case "reward/event/personal/get":
                    return new JObject {["s"] = 0, ["r"] = user["personal"] ?? new JArray()};
                case "reward/event/personal/set":
                    var reward = user["personal"]?.FirstOrDefault(r => (string)r["id"] == (string)request["ser"]);
                    if (reward == null) return new JObject {["s"] = 1, ["m"] = "unknown reward"};
                    reward.Remove();
                    return new JObject {["s"] = 0};
                // The hill climb event a test put on the server for the player, while it runs: its id, episode and start level, and the
                // seconds left of it.
                case "hcevent/active/get":
                    var hillClimb = (JObject)user["hillclimb"]?.DeepClone();
                    var left = (long?)hillClimb?["end"] - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    if ((left ?? 0) <= 0) return new JObject {["s"] = 0};
                    hillClimb["et"] = left;
                    return new JObject {["s"] = 0, ["r"] = new JArray(hillClimb)};
                // No payment reaches this server: a purchase is never confirmed.
                case "purchase/realbuy":
                    return new JObject {["s"] = 1, ["m"] = "unpaid"};
                default:
                    user[route] = request;
                    return new JObject {["s"] = 0};
            }
        }

        /// <summary>
        /// FOR TESTS ONLY: puts a personal reward (its id, and the count of each item it gives by item id) on the running server for a
        /// player it knows, as support would. The game never calls this.
        /// </summary>
        public static void AddPersonalReward(string playerId, string rewardId, IDictionary<int, int> items)
        {
            var store = Current._store;
            lock (store)
            {
                var user = (JObject)store["users"][playerId];
                var rewards = user["personal"] ?? (user["personal"] = new JArray());
                ((JArray)rewards).Add(new JObject {["id"] = rewardId, ["b"] = JObject.FromObject(items)});
                File.WriteAllText(Current._storePath, store.ToString(Formatting.None));
            }
        }

        /// <summary>
        /// FOR TESTS ONLY: puts a hill climb event (its id, episode, the player level it starts at, and how long it runs from now: zero ends it)
        /// on the running server for a player it knows. The game never calls this.
        /// </summary>
        public static void AddHillClimbEvent(string playerId, string eventId, int episode, int startLevel, TimeSpan left)
        {
            var store = Current._store;
            lock (store)
            {
                store["users"][playerId]["hillclimb"] = new JObject {["id"] = eventId, ["epid"] = episode, ["stl"] = startLevel,
                    ["end"] = DateTimeOffset.UtcNow.Add(left).ToUnixTimeSeconds()};
                File.WriteAllText(Current._storePath, store.ToString(Formatting.None));
            }
        }

        /// <summary>The ISO week of today, and its Monday.</summary>
        private static int Week(out DateTime monday)
        {
            var today = DateTime.UtcNow.Date;
            monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            return System.Globalization.ISOWeek.GetWeekOfYear(today);
        }

        /// <summary>A user falls in one group of each rule, by device id.</summary>
        private static JObject Group(JToken rule, long did)
        {
            var groups = rule["groups"]?.Select(g => (string)g).ToArray() ?? new[] {"A"};
            return new JObject
            {
                ["gameId"] = rule["gameId"], ["ruleId"] = rule["ruleId"], ["userId"] = did,
                ["group"] = groups[did % groups.Length], ["version"] = rule["version"] ?? 1
            };
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
        }
    }
}
