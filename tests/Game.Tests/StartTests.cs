/*
 * Covers the path from launch to the village: boot from saved options, Steam login with or without
 * a Steam user, email registration and login, nicknames, and the scene change. Each test builds a
 * Play, optionally with a user name and a hook that runs before boot to seed prefs or server
 * accounts. It then presses keys and clicks through the start menus. Checks read the game's
 * managers, PlayerPrefs and the server's accounts and mail codes. One test resets Host and boots
 * again on the same prefs folder to check a second launch.
 */
using System;
using System.IO;
using Life;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 3: from launch to the village, each job run through the host against the server stand-in.
    public class StartTests
    {
        [Fact]
        public void BootLoadsTheTablesMusicAndClock()
        {
            // The options are written to PlayerPrefs in the hook, before boot, so the asserts show
            // boot reading them: English, 1280 wide, and 0.2 as the sound volume.
            using var play = new Play(null, p => PlayerPrefs.SetString("Options",
                JsonUtility.ToJson(new OptionsData(Language.enUS, Resolution.R_1280_800, false, 0.3f, 0.2f))));
            Assert.True(GameManager.Initialized);
            Assert.Equal(Language.enUS, GameManager.Instance.Options.language);
            Assert.Equal(1280, UnityEngine.Screen.width);
            Assert.Equal(0.2f, AudioManager.Instance.SoundVolumn);
            Assert.Equal("Camp", GameManager.Instance.GetCity(10).name);
            Assert.Equal(79, GameManager.Instance.GetNPC(79).id);
            Assert.Contains(GameManager.Instance.GetChildCities(), c => c.id == 11);
            Assert.Equal(4, GameManager.Instance.GetCityMusic());
            // Server time is expected to be UTC plus eight hours, within two minutes either way.
            Assert.InRange((GameManager.Instance.ServerTime - DateTime.UtcNow.AddHours(8)).TotalMinutes, -2, 2);
        }

        [Fact]
        public void SteamLoginAsksANewPlayerForANickname()
        {
            using var play = new Play("alice");
            // The logo sequence is over: the background has faded out and "press any key" in.
            Assert.True(play.Find("StartUI/bgImage").GetComponent<Image>().color.a < 0.01f);
            Assert.True(play.Find("StartUI/goT").GetComponent<Text>().color.a > 0.99f);
            play.Do("key");
            // The first key press logs in through Steam, which creates the account on the server;
            // with no nickname yet, the name screen opens with an empty field.
            Assert.True(play.Server.Accounts.ContainsKey("steam:alice"));
            play.Shows("NameUI\n  nameInput [input \"\"]");
            Assert.Equal("", GameManager.Instance.User.nickName ?? "");
        }

        [Fact]
        public void SteamLoginTakesANamedPlayerToTheVillage()
        {
            using var play = Play.InVillage("bob");
            play.Shows("Name \"bob\"");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<HallUI>());
        }

        [Fact]
        public void WithoutSteamTheConfirmOpensTheMainMenu()
        {
            using var play = new Play();
            play.Do("key");
            // With no Steam user the key press brings up a tip. Confirming opens the main menu
            // with all toggles off and no quit; cancelling requests a quit.
            play.Shows("text \"Steam未登录！\"");
            play.Hides("MainUI");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Shows("MainUI\n  start [toggle off]\n  account [toggle off]\n  options [toggle off]");
            Assert.False(Host.QuitRequested);
        }

        [Fact]
        public void WithoutSteamCancelQuits()
        {
            using var play = new Play();
            play.Do("key");
            play.Do("click TipsManager(Clone)/confirm/cancel");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void RegisterWithMailCodeLogsInAndRemembers()
        {
            using var play = new Play();
            play.ToMainMenu();
            play.Do("click MainUI/account");
            play.Do("type AccountPanel/idR ann@example.com");
            play.Do("click AccountPanel/get");
            // Asking for a code disables the button for a 60 second countdown, which the wait at
            // the end runs out to re-enable it.
            play.Shows("get [button disabled]\n  second \"60\"");
            play.Do("type AccountPanel/pswR secret1");
            play.Do("type AccountPanel/sureR secret1");
            // The code is read from the server's MailCodes for that address, as a player would
            // read it from the mail.
            play.Do("type AccountPanel/check " + play.Server.MailCodes["ann@example.com"]);
            play.Do("click AccountPanel/loginR");
            // The first attempt is refused until the pact toggle is on; with remember also on, the
            // ID and password are stored in PlayerPrefs.
            play.Shows("note \"请阅读并同意卖身契条款内容！\"");
            play.Do("click AccountPanel/pact");
            play.Do("click AccountPanel/rememberR");
            play.Do("click AccountPanel/loginR");
            play.Shows("NameUI");
            Assert.Equal("ann@example.com", PlayerPrefs.GetString("ID"));
            Assert.Equal("secret1", PlayerPrefs.GetString("PassWord"));
            play.Do("wait 60");
            play.Shows("get [button]");
        }

        [Fact]
        public void RegisterMapsTheServersFieldErrors()
        {
            using var play = new Play();
            play.Account("taken@example.com", "secret1");
            play.ToMainMenu();
            play.Do("click MainUI/account");
            play.Do("type AccountPanel/idR taken@example.com");
            // Each field error gets its own text: the address is taken, three characters is under
            // the six to twenty allowed, the confirmation differs, and no code was entered. All of
            // them clear after two seconds.
            play.Do("type AccountPanel/pswR abc");
            play.Do("type AccountPanel/sureR abd");
            play.Do("click AccountPanel/pact");
            play.Do("click AccountPanel/loginR");
            play.Shows("texts[2] \"This email is already registered\"");
            play.Shows("texts[3] \"Use 6 to 20 characters\"");
            play.Shows("texts[4] \"The passwords differ\"");
            play.Shows("texts[5] \"Wrong code\"");
            play.Do("wait 2");
            play.Hides("texts[");
        }

        [Fact]
        public void LoginRemembersAndStartUsesTheSavedAccount()
        {
            using var play = new Play();
            play.Account("cat@example.com", "secret1", "Cat");
            play.ToMainMenu();
            play.Do("click MainUI/start");
            // Start with nothing saved shows a note, and a wrong password fills texts[1].
            play.Shows("note \"本地无账号数据记录！请前往账号管理注册或登录！\"");
            play.Do("click MainUI/account");
            play.Do("type AccountPanel/idL cat@example.com");
            play.Do("type AccountPanel/pswL wrong11");
            play.Do("click AccountPanel/loginL");
            play.Shows("texts[1] \"账号或密码错误！请重新输入！\"");
            play.Do("type AccountPanel/pswL secret1");
            play.Do("click AccountPanel/rememberL");
            play.Do("click AccountPanel/loginL");
            play.Shows("Name \"Cat\"");
            Assert.Equal("cat@example.com", PlayerPrefs.GetString("ID"));
            Assert.Equal("secret1", PlayerPrefs.GetString("PassWord"));
            // A new boot on the same prefs folder: the main menu's Start logs in with what the login stored.
            string prefs = Host.PersistentDataPath;
            Host.Reset();
            Host.PersistentDataPath = prefs;
            Example.Program.Boot();
            play.ToMainMenu();
            play.Do("click MainUI/start");
            play.Shows("Name \"Cat\"");
        }

        [Fact]
        public void StartLogsInWithTheSavedAccount()
        {
            using var play = new Play(null, p =>
            {
                // The hook seeds both the server account and the saved credentials before boot, so
                // Start logs in on the first click.
                p.Account("cat@example.com", "secret1", "Cat");
                PlayerPrefs.SetString("ID", "cat@example.com");
                PlayerPrefs.SetString("PassWord", "secret1");
            });
            play.ToMainMenu();
            play.Do("click MainUI/start");
            play.Shows("Name \"Cat\"");
        }

        [Fact]
        public void MainMenuOptionsForgottenPasswordAndExit()
        {
            using var play = new Play();
            play.ToMainMenu();
            play.Do("click MainUI/options");
            Assert.True(play.Find("OptionsPanel").activeSelf);
            play.Do("click OptionsPanel/close");
            Assert.False(play.Find("OptionsPanel").activeSelf);
            play.Do("click MainUI/account");
            var log = new StringWriter();
            var console = Console.Error;
            // Standard error is captured around the click, because the forgotten-password click is
            // checked by the OpenURL line it writes there.
            Console.SetError(log);
            play.Do("click AccountPanel/forgetL");
            Console.SetError(console);
            Assert.Contains("OpenURL " + GameConfig.ForgetPassWord, log.ToString());
            play.Do("click MainUI/exit");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void FirstNicknameChecksThenEntersTheVillage()
        {
            using var play = new Play("dora");
            play.Server.Answer("/steam/login", "{\"ticket\":\"6576\"}", null); // "ev" takes "Eve" first
            play.Server.Accounts["steam:ev"].S["nickName"] = "Eve";
            play.Do("key");
            play.Do("click NameUI/start");
            // Each rule has its own localized note: empty, containing a space, containing a
            // special character, and a name already held by another account. A longer name is cut
            // to six characters as it is typed.
            play.Shows("note \"" + Localizer.GetText("GLOBAL_TIP_NAMENULL") + "\"");
            play.Do("type NameUI/nameInput Do ra");
            play.Do("click NameUI/start");
            play.Shows("note \"" + Localizer.GetText("GLOBAL_TIP_NAMESPACE") + "\"");
            play.Do("type NameUI/nameInput Dora!");
            play.Do("click NameUI/start");
            play.Shows("note \"" + Localizer.GetText("GLOBAL_TIP_NAMESPECIAL") + "\"");
            play.Do("type NameUI/nameInput 一二三四五六七八");
            play.Shows("nameInput [input \"一二三四五六\"]");
            play.Do("type NameUI/nameInput Eve");
            play.Do("click NameUI/start");
            play.Shows("note \"" + Localizer.GetText("GLOBAL_TIP_NAMEERROR") + "\"");
            play.Do("type NameUI/nameInput Dora");
            play.Do("click NameUI/start");
            play.Shows("Name \"Dora\"");
            Assert.Equal("Dora", (string)play.Server.Accounts["steam:dora"].S["nickName"]);
        }

        [Fact]
        public void SceneChangeShowsProgressThenStartsTheVillage()
        {
            using var play = new Play("erin");
            play.Server.Answer("/steam/login", "{\"ticket\":\"6572696E\"}", null);
            play.Server.Accounts["steam:erin"].S["nickName"] = "Erin";
            // The key press and frames are driven through Host directly rather than play.Do, so
            // the test can stop while the progress screen shows 50% and no HallUI exists yet.
            Host.PressAnyKey();
            Host.Frame();
            Assert.True(Host.RunUntil(() => Text("UIProgress(Clone)/main/num") == "50%", 10));
            Assert.Null(UnityEngine.Object.FindObjectOfType<HallUI>());
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<HallUI>() != null, 10));
            play.Do("wait 1");
            play.Hides("UIProgress");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<VillageController>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<VillageUI>());
            Assert.Equal("Erin", Text("HallUI/MyInfo/Name"));
            Assert.StartsWith(Localizer.GetText("GLOBAL_TIME_SERVER"), Text("HallUI/timeShow"));
            play.Shows("childCities[0] [button] \"Harbour\"");
            play.Shows("npcItem(Clone)");
            Assert.NotNull(VillageController.Instance.VPlots);
        }

        /// <summary>
        /// The ?. returns null while the path is not found, so polling before the UI exists
        /// compares null instead of throwing.
        /// </summary>
        static string Text(string path) => Example.Program.Find(path)?.GetComponent<Text>().text;
    }
}
