// Stand-in for the game's HTTP server (not available here): serves the static tables in data/, keeps each
// player's state in memory and answers every endpoint in the envelope the game reads: {code, content, errors}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>An answer with another code than success (1).</summary>
    public class Reply
    {
        public int code;
        public object content;
        public List<object> errors;
        public Reply(int code, object content = null) { this.code = code; this.content = content; }
        public static Reply Param(params string[] keyMsg)
        {
            var r = new Reply(Codes.param_error) { errors = new List<object>() };
            for (int i = 0; i + 1 < keyMsg.Length; i += 2) r.errors.Add(new { key = keyMsg[i], msg = keyMsg[i + 1] });
            return r;
        }
    }

    /// <summary>The codes of the game's Code.cs that this server answers with.</summary>
    public static class Codes
    {
        public const int success = 1, param_error = 10001, token_error = 10002, id_not_exist = 20001, lack_of_gold = 20003,
            full_of_bag = 20004, lack_of_num = 20006, top_of_level = 20007, lack_of_diamond = 20009, username_exist = 20101,
            nickname_exist = 20102, login_fail = 20103, sign_duplicate = 20104, facility_work = 20301, collect_fail = 20302,
            lack_of_rat = 20303, feed_item_error = 20304, last_not_compose = 20406, lack_of_level = 20407;
        public const int item_exist = 20201, recipe_erro = 20202, num_overflow = 20203, auction_not_self = 20501, auction_closed = 20502,
            lack_of_auction = 20503;
    }

    public class Player
    {
        public string Login, Password, Token;
        public JObject S;
    }

    public partial class Server
    {
        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        readonly Dictionary<string, Func<Player, JObject, object>> routes = new Dictionary<string, Func<Player, JObject, object>>();
        readonly HashSet<string> open = new HashSet<string>();
        readonly Dictionary<string, JToken> tables = new Dictionary<string, JToken>();
        public readonly Dictionary<string, Player> Accounts = new Dictionary<string, Player>();
        readonly Dictionary<string, Player> tokens = new Dictionary<string, Player>();
        /// <summary>Mail codes sent by UserEmailValidate (no mail goes out: they are printed).</summary>
        public readonly Dictionary<string, string> MailCodes = new Dictionary<string, string>();
        public readonly string Url, DataDir;
        readonly Random random = new Random();

        public Server(int port, string dataDir = null)
        {
            Url = "http://127.0.0.1:" + port;
            DataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
            listener.Prefixes.Add(Url + "/");
            foreach (var f in Directory.GetFiles(DataDir, "*.json"))
                tables[Path.GetFileNameWithoutExtension(f)] = JToken.Parse(File.ReadAllText(f));
            var catalogue = new Dictionary<string, string>
            {
                { "/item/get", "items" }, { "/equipment/get", "equipments" }, { "/equipment/queryRelation", "equipRelations" },
                { "/basic/queryMonster", "monsters" }, { "/basic/queryTerm", "terms" }, { "/hero/get", "heroes" },
                { "/basic/queryBoss", "bosses" }, { "/basic/queryBuff", "buffs" }, { "/basic/queryCity", "cities" },
                { "/checkpoint/get", "checkpoints" }, { "/basic/queryNPC", "npcs" }, { "/basic/queryChartlet", "chartlets" },
                { "/basic/queryMonsterPassiveSkill", "monsterPassiveSkills" },
            };
            foreach (var c in catalogue)
            {
                var name = c.Value;
                Route(c.Key, (p, b) => Table(name), true);
            }
            Route("/basic/getTime", (p, b) => DateTime.UtcNow, true);
            Account();
            WorldMap();
            Village();
            Market();
            Story();
            Shop();
            Items();
            Battle();
            Trial();
            BattlePanels();
        }

        public JToken Table(string name) { return tables[name]; }

        /// <summary>The row of a table with that id, or null.</summary>
        JToken Row(string table, int id) { return Table(table).FirstOrDefault(r => (int)r["id"] == id); }

        /// <summary>Adds an endpoint; open ones need no token.</summary>
        public void Route(string path, Func<Player, JObject, object> handler, bool isOpen = false)
        {
            routes[path] = handler;
            if (isOpen) open.Add(path);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { listener.Close(); }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            byte[] bytes;
            int status = 200;
            try
            {
                if (path.StartsWith("/GameData/"))
                {
                    var file = Path.Combine(DataDir, "GameData", Path.GetFileName(path));
                    bytes = File.Exists(file) ? File.ReadAllBytes(file) : null;
                    if (bytes == null) status = 404;
                }
                else if (path.StartsWith("/AssetBundles/"))
                    bytes = new byte[0]; // blank art: an empty bundle
                else
                    bytes = Encoding.UTF8.GetBytes(Answer(path, new StreamReader(ctx.Request.InputStream).ReadToEnd(), ctx.Request.Headers["token"]));
            }
            catch (Exception e)
            {
                Console.WriteLine(path + ": " + e);
                bytes = Encoding.UTF8.GetBytes("{\"code\":10000}");
            }
            ctx.Response.StatusCode = bytes == null ? 404 : status;
            if (bytes != null) ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>Applies one request to the state and returns the envelope as JSON.</summary>
        public string Answer(string path, string body, string token)
        {
            Func<Player, JObject, object> handler;
            if (!routes.TryGetValue(path, out handler)) return JsonConvert.SerializeObject(new Reply(Codes.id_not_exist));
            var parsed = string.IsNullOrWhiteSpace(body) ? null : JToken.Parse(body);
            lock (gate)
            {
                Player player;
                tokens.TryGetValue(token ?? "", out player);
                if (player == null && !open.Contains(path)) return JsonConvert.SerializeObject(new Reply(Codes.token_error));
                var result = handler(player, parsed as JObject ?? new JObject());
                var reply = result as Reply ?? new Reply(Codes.success, result);
                return JsonConvert.SerializeObject(reply);
            }
        }

        Player NewPlayer(string login, string password)
        {
            var p = new Player { Login = login, Password = password, S = (JObject)Table("player").DeepClone() };
            Accounts[login] = p;
            return p;
        }

        object LoginReply(Player p)
        {
            p.Token = Guid.NewGuid().ToString("N");
            tokens[p.Token] = p;
            return new { nickName = (string)p.S["nickName"], token = p.Token };
        }

        static readonly Regex mail = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$"), nick = new Regex(@"^[\u4E00-\u9FA5A-Za-z0-9]+$");

        void Account()
        {
            Route("/steam/login", (p, b) =>
            {
                var hex = (string)b["ticket"] ?? "";
                if (hex.Length == 0 || hex.Length % 2 != 0) return new Reply(Codes.login_fail);
                var user = "steam:" + Encoding.UTF8.GetString(Convert.FromHexString(hex));
                Player player;
                return LoginReply(Accounts.TryGetValue(user, out player) ? player : NewPlayer(user, null));
            }, true);
            Route("/user/login", (p, b) =>
            {
                string email = (string)b["email"] ?? "", password = (string)b["password"] ?? "";
                if (!mail.IsMatch(email)) return Reply.Param("email", "Enter a valid email address");
                Player player;
                if (!Accounts.TryGetValue(email, out player) || player.Password != password) return new Reply(Codes.login_fail);
                return LoginReply(player);
            }, true);
            Route("/user/emailValidate", (p, b) =>
            {
                var email = (string)b["email"] ?? "";
                if (!mail.IsMatch(email)) return Reply.Param("email", "Enter a valid email address");
                if (Accounts.ContainsKey(email)) return Reply.Param("email", "This email is already registered");
                var code = random.Next(100000, 1000000).ToString();
                MailCodes[email] = code;
                Console.WriteLine("Mail code for " + email + ": " + code);
                return null;
            }, true);
            Route("/user/regist", (p, b) =>
            {
                string email = (string)b["email"] ?? "", password = (string)b["password"] ?? "", code;
                var errors = new List<string>();
                if (!mail.IsMatch(email)) errors.AddRange(new[] { "email", "Enter a valid email address" });
                if (password.Length < 6 || password.Length > 20) errors.AddRange(new[] { "password", "Use 6 to 20 characters" });
                if ((string)b["confirmPassword"] != password) errors.AddRange(new[] { "confirmPassword", "The passwords differ" });
                if (!MailCodes.TryGetValue(email, out code) || code != (string)b["code"]) errors.AddRange(new[] { "code", "Wrong code" });
                if (Accounts.ContainsKey(email)) errors.AddRange(new[] { "email", "This email is already registered" });
                if (errors.Count > 0) return Reply.Param(errors.ToArray());
                MailCodes.Remove(email);
                NewPlayer(email, password);
                return null;
            }, true);
            Route("/user/setNickName", (p, b) =>
            {
                // The game's name dialogs show any refusal through param_error.
                var name = (string)b["nickName"] ?? "";
                if (!nick.IsMatch(name) || Encoding.UTF8.GetByteCount(name) > 18) return Reply.Param("nickName", "Letters, digits or CJK, at most 18 bytes");
                if (Accounts.Values.Any(a => a != p && (string)a.S["nickName"] == name)) return Reply.Param("nickName", "This nickname is taken");
                p.S["nickName"] = name;
                return null;
            });
            Route("/user/queryInfo", (p, b) => p.S["info"]);
            // The hall's dots: mail while a mail is unread, missions while a chapter is unread.
            Route("/user/queryFeature", (p, b) => new { mail = p.S["mails"].Any(m => !(bool)m["isRead"]), chapter = p.S["chapters"].Any(c => !(bool)c["isRead"]) });
            Route("/user/viewFeature", (p, b) => null);
            Route("/checkpoint/query", (p, b) => p.S["checkpoints"]);
        }
    }
}
