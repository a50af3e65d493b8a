using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Example;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // One game as a player starts it: the server stand-in in process on a free port, a fresh engine and
    // PlayerPrefs folder, the host's scenes and commands (example/), booted to the title screen.
    public sealed class Play : IDisposable
    {
        public readonly GameServer.Server Server;
        public string Screen { get; private set; }

        public Play(string steamUser = null, Action<Play> beforeBoot = null)
        {
            Host.Reset();
            Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new GameServer.Server(port);
            Server.Start();
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
            System.Environment.SetEnvironmentVariable("STEAM_USER", steamUser);
            beforeBoot?.Invoke(this);
            Screen = Program.Boot();
        }

        // Runs a host command; the screen after it is kept in Screen.
        public string Do(string command) => Screen = Program.Do(command);

        public void Shows(string text) => Assert.Contains(text, Screen);
        public void Hides(string text) => Assert.DoesNotContain(text, Screen);

        public GameObject Find(string path) => Program.Find(path);

        // An account made through the server's own endpoints, optionally with a nickname.
        public void Account(string email, string password, string nickName = null)
        {
            Server.Answer("/user/emailValidate", "{\"email\":\"" + email + "\"}", null);
            Server.Answer("/user/regist", $"{{\"email\":\"{email}\",\"password\":\"{password}\",\"confirmPassword\":\"{password}\",\"code\":\"{Server.MailCodes[email]}\"}}", null);
            if (nickName != null) Server.Accounts[email].S["nickName"] = nickName;
        }

        // From the title through the "Steam not logged in" confirm to the main menu.
        public void ToMainMenu()
        {
            Do("key");
            Do("click TipsManager(Clone)/confirm/confirm");
        }

        // A named player signed in through Steam and standing in the village hall.
        public static Play InVillage(string user = "vic", Action<Play> beforeBoot = null)
        {
            var play = new Play(user, beforeBoot);
            play.Server.Answer("/steam/login", "{\"ticket\":\"" + Convert.ToHexString(System.Text.Encoding.UTF8.GetBytes(user)) + "\"}", null);
            play.Server.Accounts["steam:" + user].S["nickName"] = user;
            play.Do("key");
            return play;
        }

        // A named player entering a checkpoint battle from the village, as the story does (the result leads back there).
        // The player's roster can be given as hero ids.
        public static Play InBattle(int checkpoint, string user = "vic", params int[] heroes) => InBattle(checkpoint, null, user, heroes);

        // The same, with the server's tables changed before the game loads them.
        public static Play InBattle(int checkpoint, Action<Play> tables, string user = "vic", params int[] heroes)
        {
            // The player's own heroes (the knight and the archer unless given), none deployed by default.
            var roster = heroes.Length > 0 ? heroes : new[] { 1, 2 };
            var play = InVillage(user, p =>
            {
                p.Server.Table("player")["heroes"] = JArray.FromObject(roster.Select((h, i) => new { id = i + 1, heroId = h, status = 0 }));
                tables?.Invoke(p);
            });
            GameManager.Instance.LoadCheckpoint(checkpoint);
            GameManager.Instance.CombatMode = (CombatMode)GameManager.Instance.GetCheckpoint(checkpoint).type;
            GameManager.Instance.CombatBackPos = 1;
            Singleton<UIProgress>.Instance.LoadScene("CombatTemplate");
            Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<Combat.CombatController>()?.Initialized == true, 30);
            play.Do("wait 1");
            return play;
        }

        // Places the first hero of the roster on a deploy cell and starts the fight (staking the chest chosen at load).
        public void StartFight()
        {
            Do("click OverlayCanvas/PrepareUI/content/PreHero(Clone)");
            Do("click OverlayCanvas/PrepareUI/start");
            Do("click BGCanvas/FightPanel/start");
        }

        public void Dispose()
        {
            Server.Stop();
            System.Environment.SetEnvironmentVariable("STEAM_USER", null);
        }
    }
}
