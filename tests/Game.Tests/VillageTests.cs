/*
 * Drives the village hub end to end through Play, a session that enters the village, performs
 * scripted actions (click, type, hover, wait) and checks the rendered hierarchy with Shows and
 * Hides. Each test opens its own Play in a using block so the session is disposed when the test
 * ends. Some tests seed the player table or accounts through a setup callback before entry.
 * Assertions compare the UI tree with singleton managers, the server's stored account data,
 * PlayerPrefs and Host flags, so a test fails when the screen and the saved state disagree.
 */
using System;
using Life;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 6: the village hub, each job run through the host against the server stand-in.
    public class VillageTests
    {
        /// <summary>
        /// Uses activeInHierarchy rather than activeSelf, so a panel counts as hidden when any of
        /// its parents is inactive.
        /// </summary>
        static bool Active(Play play, string path) => play.Find(path).activeInHierarchy;

        [Fact]
        public void EnteringATownBuildsTheHallAndPollsTheDots()
        {
            // A story waits in the Harbour, so its sub-town button carries the marker.
            using var play = Play.InVillage("vic", p => p.Server.Table("player")["plots"] = JObject.Parse("{\"1\":0}"));
            // Entry must start the music, and the gold read back through UserInfo is expected to
            // be 1000 without any seeding.
            Assert.True(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(1000, VillageController.Instance.UserInfo.gold);
            // Shows matches an indented subtree fragment, two spaces per level, with bracketed
            // tags for what the node responds to.
            play.Shows("npcContent\n    npcItem(Clone) [click hover]\n  specialNpc [click hover]");
            play.Shows("childCities[0] [button] \"Harbour\"");
            Assert.True(play.Find("HallUI/childCities[0]").GetComponentInChildren<Spine.Unity.SkeletonGraphic>(true).enabled);
            // In the main town the cityBottom image stays off; the travel test expects it on
            // inside a sub-town.
            Assert.False(play.Find("HallUI/cityBottom").GetComponent<RawImage>().enabled);
            play.Shows("openTop [toggle on]\n  tipToggle [toggle on]");
            // After entry the CityFirst flag in saved data is cleared, so the first-visit state is
            // not repeated on the next entry.
            Assert.False(GameManager.Instance.ReadData<UIFirstData>("CityFirst").isFirst);

            // The unread chapter and mails light their dots within 10 s; the clock is rewritten each minute.
            var clock = play.Find("HallUI/timeShow").GetComponent<Text>();
            // Blanking the clock first proves the text checked after the wait was freshly
            // rewritten, not left over from entry.
            clock.text = "";
            // Sixty-one seconds covers both the 10 s dot poll and one full minute of clock
            // updates.
            play.Do("wait 61");
            var dot = play.Find("HallUI/missionPoint").GetComponent<Image>();
            Assert.True(dot.enabled && play.Find("HallUI/mailPoint").GetComponent<Image>().enabled);
            // Only the date part is compared, so the check does not depend on the time of day.
            Assert.StartsWith("Server time (GMT+8): " + GameManager.Instance.ServerTime.ToString("yyyy-MM-dd"), clock.text);
            // Opening the mission panel clears the dot at once, before any poll runs.
            play.Do("click HallUI/mission");
            Assert.False(dot.enabled);
            // Once the chapter is read, the mission dot stays dark; the mails still light theirs.
            play.Do("click VillageUI/missionUI/chapters/ChapterItem(Clone)");
            play.Do("click VillageUI/missionUI/close");
            // Eleven seconds spans more than one poll interval, so a dot re-lit by polling would
            // be caught here.
            play.Do("wait 11");
            Assert.False(dot.enabled);
            Assert.True(play.Find("HallUI/mailPoint").GetComponent<Image>().enabled);
        }

        [Fact]
        public void HallButtonsOpenAndClosePanelsWithTheMaskAndExitQuits()
        {
            using var play = Play.InVillage();
            // The notice opens on entry together with the mask, so it is closed first and the loop
            // starts with neither shown.
            play.Do("click VillageUI/noticeUI/close");
            // Each tuple names the hall button, its panel under VillageUI and that panel's close
            // control; the options panel calls it closeBtn.
            foreach (var (button, panel, close) in new[] { ("userInfo", "userUI", "close"), ("mission", "missionUI", "close"),
                ("set", "optionsUI", "closeBtn"), ("hero", "heroUI", "close"), ("equip", "equipUI", "close") })
            {
                play.Do("click HallUI/" + button);
                // The button name is the assertion message, so a failure reports which panel
                // broke.
                Assert.True(Active(play, "VillageUI/" + panel) && Active(play, "VillageUI/mask"), button);
                play.Do($"click VillageUI/{panel}/{close}");
                // Both the panel and the mask must hide, so no mask is left covering the hall.
                Assert.False(Active(play, "VillageUI/" + panel) || Active(play, "VillageUI/mask"), button);
            }
            play.Do("click HallUI/arena");
            play.Shows("施工中，近期开放。"); // a hall part not built yet says so
            play.Do("click HallUI/exit");
            play.Shows("text \"Quit the game?\"");
            // The quit request is set only after the tips dialog's confirm button, not by the exit
            // click alone.
            play.Do("click TipsManager(Clone)/confirm/confirm");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void TheNoticeOpensOnEntryAndFromItsButton()
        {
            using var play = Play.InVillage();
            // On entry the notice shows its first page with that page's toggle on.
            play.Shows("noticeUI\n    pages\n      Toggle[0] [toggle on] \"1\"\n    close [button]");
            Assert.True(Active(play, "VillageUI/mask"));
            play.Do("click VillageUI/noticeUI/close");
            Assert.False(Active(play, "VillageUI/noticeUI") || Active(play, "VillageUI/mask"));
            // Reopening the notice from the hall brings the mask back with it.
            play.Do("click HallUI/notice");
            Assert.True(Active(play, "VillageUI/noticeUI") && Active(play, "VillageUI/mask"));
        }

        [Fact]
        public void TheProfileShowsPrestigeCurrenciesHeroesAndVip()
        {
            using var play = Play.InVillage("vic", p =>
            {
                var s = p.Server.Table("player");
                // Reputation values sit on tier edges: 1999 still shows Indifferent, while 2000,
                // 5000 and 10000 show Friendly, Respected and Revered.
                foreach (var (key, value) in new[] { ("oran", 1999), ("zanty", 2000), ("parliament", 5000), ("elf", 10000), ("goldMedal", 4) })
                    s["info"][key] = value;
                // Thirty days plus one hour ahead keeps the shown count at 30 even as seconds pass
                // during the test.
                s["info"]["vipDatetime"] = DateTime.UtcNow.AddDays(30).AddHours(1);
                // Two stacks of item 99990 (3 and 2) and one of 99991 (7); the profile expects
                // boxMoney 5, the summed stacks, and ratMoney 7.
                s["items"] = JArray.Parse("[{\"id\":1,\"itemId\":99990,\"num\":3,\"status\":3},{\"id\":2,\"itemId\":99990,\"num\":2,\"status\":3},{\"id\":3,\"itemId\":99991,\"num\":7,\"status\":3}]");
            });
            play.Do("click HallUI/userInfo");
            play.Shows("nickName \"vic\"");
            play.Shows("oran \"1999 (Indifferent)\"\n    zanty \"2000 (Friendly)\"\n    parliament \"5000 (Respected)\"\n    elf \"10000 (Revered)\"\n    heroNum \"3/44\"");
            play.Shows("goldMoney \"1000\"\n    diamondMoney \"20\"\n    boxMoney \"5\"\n    highBoxMoney \"0\"\n    heroMoney \"0\"\n    ratMoney \"7\"");
            play.Shows("goldMedal \"4\"");
            // changeHead toggles the head picker: the first click opens it, the second closes it.
            play.Do("click VillageUI/userUI/changeHead");
            Assert.True(Active(play, "VillageUI/userUI/headView"));
            play.Do("click VillageUI/userUI/changeHead");
            Assert.False(Active(play, "VillageUI/userUI/headView"));

            // The hall VIP badge is enabled because vipDatetime lies in the future.
            Assert.True(play.Find("HallUI/MyInfo/UserVip/vip").GetComponent<Image>().enabled);
            play.Do("hover HallUI/MyInfo/UserVip");
            play.Shows("MouseTipsName \"Days left: 30\"");

            // lookHero swaps the profile for the hero panel and keeps the mask up.
            play.Do("click VillageUI/userUI/lookHero");
            Assert.False(Active(play, "VillageUI/userUI"));
            Assert.True(Active(play, "VillageUI/heroUI") && Active(play, "VillageUI/mask"));
        }

        [Fact]
        public void RenameChecksTheNameThenAsksTheServer()
        {
            // The seeded second account holds the nickname "taken", which the last rename attempt
            // must be refused.
            using var play = Play.InVillage("vic", p => p.Account("tom@example.com", "secret1", "taken"));
            play.Do("click HallUI/userInfo");
            play.Do("click VillageUI/userUI/reName");
            // Order matters: empty, space, special character, then a name already held; each
            // attempt must show its own note.
            foreach (var (name, note) in new[] { ("", "Enter a nickname."), ("a b", "Nicknames can't contain spaces."),
                ("a-b", "Nicknames can't contain special characters."), ("taken", "This nickname is not allowed.") })
            {
                play.Do("type VillageUI/userUI/modifyName/nameInput " + name);
                play.Do("click VillageUI/userUI/modifyName/confirm");
                play.Shows("note \"" + note + "\"");
            }
            // Accounts are keyed by "steam:" plus the login name; every refused attempt must leave
            // the stored nickname unchanged.
            Assert.Equal("vic", (string)play.Server.Accounts["steam:vic"].S["nickName"]);

            play.Do("type VillageUI/userUI/modifyName/nameInput vic2");
            play.Do("click VillageUI/userUI/modifyName/confirm");
            Assert.False(Active(play, "VillageUI/userUI/modifyName"));
            // A successful rename updates both the profile's nickName and the hall's Name label.
            play.Shows("nickName \"vic2\"");
            play.Shows("Name \"vic2\"");
            Assert.Equal("vic2", (string)play.Server.Accounts["steam:vic"].S["nickName"]);
        }

        [Fact]
        public void TheMissionLogOpensAChapterWithItsStoriesAndRewards()
        {
            using var play = Play.InVillage();
            play.Do("click HallUI/mission");
            play.Shows("chapters\n      ChapterItem(Clone) [click hover]\n        title \"The camp\"");
            play.Do("click VillageUI/missionUI/chapters/ChapterItem(Clone)");
            // Story content keeps its rich-text color tag, and rewards list gold and reputation
            // items.
            play.Shows("chapterInfo \"Meet the people of the camp.\"\n    storys\n      StoryItem(Clone)\n        title \"Arrival\"\n        pos \"Camp\"\n"
                + "        content \"Look around the <color=#FFCC00>camp</color>.\"\n        award\n          awardGold(Clone) \"100\"\n"
                + "        reputation\n          AwardReputation(Clone) [hover]\n            numT \"50\"\n"
                + "      StoryItem(Clone)\n        title \"The guide\"\n        pos \"Camp-Guide\"");
            // Opening a chapter marks it read in the server's stored chapters.
            Assert.True((bool)play.Server.Accounts["steam:vic"].S["chapters"][0]["isRead"]);
            // Clicking the same chapter again collapses it, hiding the info and every story.
            play.Do("click VillageUI/missionUI/chapters/ChapterItem(Clone)");
            play.Hides("chapterInfo");
            play.Hides("StoryItem");
        }

        [Fact]
        public void SettingsApplySaveAndComeBack()
        {
            using var play = Play.InVillage();
            play.Do("click HallUI/set");
            // Typing into a dropdown selects the option with that label, and the resolution
            // applies immediately.
            play.Do("type VillageUI/optionsUI/resolutionDrp 1280 * 800");
            Assert.Equal(1280, UnityEngine.Screen.width);
            play.Do("click VillageUI/optionsUI/closeBtn");
            // Closing without saving restores the previous 1920 width.
            Assert.Equal(1920, UnityEngine.Screen.width);

            play.Do("click HallUI/set");
            play.Do("type VillageUI/optionsUI/languageDrp English");
            play.Do("type VillageUI/optionsUI/resolutionDrp 1280 * 800");
            play.Do("click VillageUI/optionsUI/fullScreenTg");
            play.Do("type VillageUI/optionsUI/musicSlider 0.3");
            play.Do("type VillageUI/optionsUI/soundSlider 0.2");
            // Save writes the Options JSON to PlayerPrefs, so the later close keeps 1280 instead
            // of reverting.
            play.Do("click VillageUI/optionsUI/saveBtn");
            play.Do("click VillageUI/optionsUI/closeBtn");
            var saved = JsonUtility.FromJson<OptionsData>(PlayerPrefs.GetString("Options"));
            Assert.Equal((Language.enUS, Resolution.R_1280_800, false, 0.3f, 0.2f), (saved.language, saved.resolution, saved.isFullScreen, saved.music, saved.sound));
            Assert.Equal(1280, UnityEngine.Screen.width);
            play.Do("click HallUI/set");
            // Reopening rebuilds the controls from the saved options: English is option 0 and 1280
            // * 800 is option 2.
            play.Shows("languageDrp [dropdown 0]\n      Label \"English\"\n    resolutionDrp [dropdown 2]\n      Label \"1280 * 800\"\n"
                + "    fullScreenTg [toggle off]\n    musicSlider [slider 0.3]\n    soundSlider [slider 0.2]");
        }

        [Fact]
        public void TravelGoesToSubTownsBackAndOnToTheMapOrTheTrial()
        {
            // The asked list records scene loads across both sessions, in order.
            var asked = new System.Collections.Generic.List<string>();
            using (var play = Play.InVillage())
            {
                var camp = AudioManager.Instance.GetComponent<AudioSource>().clip;
                play.Do("click HallUI/childCities[0]");
                // The first sub-town is city 11, and back returns to city 10.
                Assert.Equal(11, GameManager.Instance.CityId);
                // Entering a sub-town changes the music clip.
                Assert.NotSame(camp, AudioManager.Instance.GetComponent<AudioSource>().clip);
                Assert.True(play.Find("HallUI/cityBottom").GetComponent<RawImage>().enabled);
                // The special NPC is hidden inside a sub-town.
                Assert.False(Active(play, "HallUI/specialNpc"));
                play.Do("click HallUI/back");
                Assert.Equal(10, GameManager.Instance.CityId);
                play.Shows("childCities[0] [button] \"Harbour\"");
                // The Map loader is registered only after the first back, so only back from the
                // main town loads Map.
                Host.RegisterScene("Map", () => asked.Add("Map"));
                play.Do("click HallUI/back");
            }
            using (var play = Play.InVillage())
            {
                // The transmit button loads the trial scene registered under this path.
                Host.RegisterScene("Scenes/Trial/Main", () => asked.Add("Trial"));
                play.Do("click HallUI/transmit");
            }
            // The order proves that back from the main town led to Map and that transmit led to
            // Trial.
            Assert.Equal(new[] { "Map", "Trial" }, asked);
        }
    }
}
