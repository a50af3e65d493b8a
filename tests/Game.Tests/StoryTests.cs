/*
 * Checks the story system end to end: town plots that play on entry, NPC talks, reward pages, item
 * and checkpoint tasks, and the blinking light of a battle's story. Each test builds a `Play`
 * host, drives it with click and wait commands, and compares the printed screen with `Shows` and
 * `Hides`. Some tests change the server's JSON (the plots table or an account's state) before or
 * during a run to steer which plot or branch plays. The helpers at the end find an NPC's row, read
 * an account's state and sum its ore.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 9: the story, each job run through the host against the server stand-in (plots in data/plots.json).
    // The camp's NPCs: 79 Guide (no plot), 80 Elder, 81 Smith, 82 Scout.
    public class StoryTests
    {
        /// <summary>
        /// `Yes` is the task panel's right-hand button: it accepts on the offer screen and submits
        /// on the submit screen.
        /// </summary>
        const string Next = "click PlotUI/all/next",
            Yes = "click PlotUI/all/plotLast/taskT/yes", Sure = "click AwardUI/all/sure";

        [Fact]
        public void TownPlotShowsSpeakersNickColourBackdropAndSkips()
        {
            // `using` disposes the host when the test ends, so every test starts from a fresh
            // village.
            using var play = Play.InVillage("pia");
            play.Do("click HallUI/childCities[0]"); // the harbour's town plot plays on entry
            play.Shows("nameGo2 \"Elder\"\n      content \"Welcome to the harbour, pia!\"");
            // The speaking side's portrait is lit white; the other side is dimmed, as the checks
            // below show.
            Assert.Equal(Color.white, Picture(play, 2).color);
            play.Do(Next);
            // The player's own lines carry the account name, and colour markup reaches the screen
            // as rich text.
            play.Shows("nameGo1 \"pia\"\n      content \"The sea smells of <color=#FF0000>smoke</color>.\"");
            // This line sets the backdrop change, and the backdrop is off again on the next line.
            Assert.True(play.Find("HallUI/plotChange").GetComponent<RawImage>().enabled);
            play.Do(Next);
            play.Shows("nameGo1 \"Knight\"\n      content \"Ships burn in the bay.\"");
            Assert.Equal(Color.white, Picture(play, 1).color);
            Assert.Equal(Color.gray, Picture(play, 2).color);
            Assert.False(play.Find("HallUI/plotChange").GetComponent<RawImage>().enabled);
            play.Do(Next);
            play.Shows("nameGo2 \"Priest\"\n      content \"Pirates came at dawn.\"");
            // Skip leaves the remaining spoken lines and lands on the plot's last line.
            play.Do("click PlotUI/all/plotDialog/skip");
            play.Shows("plotDialog\n      content \"The bells ring.\"");
            play.Do(Next);
            play.Shows("awardGold(Clone) \"50\"");
            play.Do(Sure);
            play.Hides("PlotUI");
            // 1000 gold before the plot plus the 50 shown gives 1050.
            Assert.Equal(1050, (int)State(play, "pia")["info"]["gold"]);
            // The played plot is removed from the account's plots, and the next plot opens with
            // status 0.
            Assert.Null(State(play, "pia")["plots"]["1"]);
            Assert.Equal(0, (int)State(play, "pia")["plots"]["2"]); // the choice that follows is open
        }

        [Fact]
        public void AWordlessLineShowsAndNextGoesOn()
        {
            using var play = Play.InVillage("pat");
            // Setting the first line's msg to an empty string on the server table before entry
            // makes the Elder speak no words.
            play.Server.Table("plots")[0]["dialog"][0]["msg"] = ""; // the Elder's pause
            play.Do("click HallUI/childCities[0]");
            // With no msg, the content text is left out but the skip button is still shown.
            play.Shows("nameGo2 \"Elder\"\n      skip [button]"); // no words
            play.Do(Next);
            play.Shows("content \"The sea smells of <color=#FF0000>smoke</color>.\"");
        }

        [Fact]
        public void NpcWithoutAPlotChatters()
        {
            using var play = Play.InVillage("nat");
            Talk(play, 79);
            // An NPC with no plot opens the `plotRandom` panel with a single line, and Next closes
            // the whole `PlotUI`.
            play.Shows("PlotUI\n  all\n    next [button]\n    plotRandom\n      Name \"Guide\"\n      content \"Welcome to the camp.\"");
            play.Do(Next);
            play.Hides("PlotUI");
        }

        [Fact]
        public void GuideRepliesJumpToTheirNodeAndMinusOneCloses()
        {
            using var play = Play.InVillage("ola");
            // Expected texts come from the guide's dialog tree in `Special.DataSaver`, so the test
            // follows that data and not fixed strings.
            var tree = new Special.DataSaver();
            play.Do("click HallUI/specialNpc");
            play.Shows("Name \"Guide\"\n    content \"" + tree.GetData(0).dialog + "\"");
            play.Do("click SpecialPlot/all/next");
            // Reply 1 on the first node leads to node 2.
            play.Do("click SpecialPlot/all/selectT/selects[1]");
            play.Shows("content \"" + tree.GetData(2).dialog + "\"");
            play.Do("click SpecialPlot/all/next");
            play.Shows("selects[4] [button] \"" + tree.GetData(2).next[4].text + "\"");
            // Reply 4 of node 2 ends the talk and hides the panel.
            play.Do("click SpecialPlot/all/selectT/selects[4]");
            play.Hides("SpecialPlot");
        }

        [Fact]
        public void PlainPlotRewardShowsHeroesThenTheRestThenCloses()
        {
            using var play = Play.InVillage("ora");
            Talk(play, 80);
            play.Do(Next);
            // The hero page comes first and shows only the new hero.
            play.Shows("title \"New Hero!\"\n    content\n      AwardHero(Clone) [hover]\n    sure [button]");
            Assert.Equal("Priest", play.Find("AwardUI/all/content/AwardHero(Clone)").GetComponent<AwardHero>().Info.name);
            play.Do(Sure);
            // The second page gathers the item, the gold and the reputation.
            play.Shows("title \"Rewards\"\n    content\n      AwardItem(Clone) [hover]\n        numT \"2\"\n      awardGold(Clone) \"100\"\n"
                + "    reputationTr\n      AwardReputation(Clone) [hover]\n        numT \"20\"");
            play.Do(Sure);
            play.Hides("AwardUI");
            play.Hides("PlotUI");
            play.Shows("gold \"1100\"");
            var state = State(play, "ora");
            // Ore rises from the 2 a new account holds (the Smith's "2/3") to 4 with the 2
            // rewarded.
            Assert.Equal(4, Ore(play, "ora"));
            Assert.Equal(20, (int)state["info"]["oran"]);
            // Hero 41 reaching status 2 is how the reward marks the hired Priest as owned.
            Assert.Equal(2, (int)state["heroes"].Single(h => (int)h["heroId"] == 41)["status"]); // the Priest for hire is owned
        }

        [Fact]
        public void BoxesShowOnOnePageAndCloseRunsTheCallersAction()
        {
            using var play = Play.InVillage("bea");
            bool closed = false;
            // The award event is queued directly, with no plot behind it; the last argument is the
            // action the award page runs when closed.
            EventManager.Instance.QueueEvent(new AwardEvent(0, null, null, null, new View.BoxInfo { normalBox = 1, vipBox = 2 }, () => closed = true));
            // The short wait lets the queued event be handled before the screen is read.
            play.Do("wait 0.1");
            play.Shows("title \"Rewards\"\n    content\n      AwardBox(Clone) [hover]\n        numT \"1\"\n      AwardBox(Clone) [hover]\n        numT \"2\"");
            // `#1` picks the second pooled clone, the vip box.
            Assert.Equal(4, play.Find("AwardUI/all/content/AwardBox(Clone)#1").GetComponent<AwardBox>().Type);
            play.Do(Sure);
            // Sure runs the caller's action before the page hides.
            Assert.True(closed);
            play.Hides("AwardUI");
        }

        [Fact]
        public void TownChoiceShowsItsBranchesAndPlaysTheChosenFollowUp()
        {
            // Plot 2 open at status 0 makes the town play its choice plot on entry instead of the
            // first plot.
            using var play = With("quin", "{ \"2\": 0 }");
            play.Do("click HallUI/childCities[0]");
            play.Do(Next);
            play.Shows("selects[0] [button] \"Sail east\"\n        selects[1] [button] \"Stay ashore\"\n"
                + "      last \"Will you <color=#FFD700>follow</color> them?\"\n      Name \"Elder\"");
            // Choosing branch 0 plays that branch's follow-up lines and then its 30 gold reward.
            play.Do("click PlotUI/all/plotLast/selectT/selects[0]");
            play.Shows("content \"We sail at dusk.\"");
            play.Do(Next);
            play.Shows("awardGold(Clone) \"30\"");
        }

        [Fact]
        public void ItemTaskIsAcceptedThenSubmittedWhenEnoughIsOwned()
        {
            using var play = Play.InVillage("ros");
            Talk(play, 81);
            play.Do(Next);
            play.Shows("needItems[0] [hover]\n            numT \"2/3\"\n        no [button] \"拒绝\"\n        yes [button] \"接受\"\n"
                + "      last \"Bring me 3 iron ore.\"\n      Name \"Smith\"");
            // Owning 2 of the 3 needed turns the count red.
            Assert.Equal(Color.red, play.Find("PlotUI/all/plotLast/taskT/showItemT/needItems[0]/numT").GetComponent<Text>().color);
            play.Do(Yes);
            play.Hides("PlotUI");
            // After the accept, the same NPC opens straight on the submit screen with the leave
            // and submit buttons.
            Talk(play, 81); // accepted: straight to the submit screen
            play.Shows("no [button] \"离开\"\n        yes [button] \"提交\"\n      last \"Did you bring the ore?\"");
            play.Do(Yes);
            // Submitting with 2 of 3 ore fails with the lack-of-number note and keeps the panel
            // open.
            play.Shows("note \"" + Localizer.GetText("GLOBAL_CODE_LACK_OF_NUM") + "\"");
            // Editing the account state on the server lets the next submit see 3 ore without any
            // game action.
            State(play, "ros")["items"].First(i => (int)i["itemId"] == 3002)["num"] = 3;
            play.Do(Yes);
            play.Shows("awardGold(Clone) \"200\"");
            // All 3 ore are taken on submit, leaving 0.
            Assert.Equal(0, Ore(play, "ros"));
        }

        [Fact]
        public void SubmitNeedsTheTasksCheckpointCleared()
        {
            // Status 2 marks plot 7 as accepted, so no accept step comes first.
            using var play = With("sam", "{ \"7\": 2 }"); // accepted: the Smith opens on the submit screen
            Talk(play, 81);
            play.Do(Yes);
            play.Shows("note \"" + Localizer.GetText("GLOBAL_CODE_CP_NOT_SUCCEED") + "\"");
            // Listing checkpoint 31 as cleared meets the task's condition, so the same Yes now
            // pays out.
            State(play, "sam")["checkpoints"] = new JArray(31);
            play.Do(Yes);
            play.Shows("AwardItem(Clone) [hover]\n        numT \"5\"");
        }

        [Fact]
        public void CheckpointTaskShowsItsStateAndAcceptAsksForTheBattle()
        {
            using var play = Play.InVillage("tia");
            Talk(play, 82);
            play.Do(Next);
            play.Do("click PlotUI/all/plotLast/selectT/selects[0]");
            play.Do(Next);
            // The checkpoint line shows the point's name and its not-finished state in red.
            play.Shows("neenPoint \"完成关卡：Wolf Pass（<color=#FF0000FF>未完成</color>）\"");
            play.Do(Yes);
            // Accepting points the game at checkpoint 31 and sets the return position to 1, and
            // plot 41 is stored as accepted (2).
            Assert.Equal(31, GameManager.Instance.PointId);
            Assert.Equal(1, GameManager.Instance.CombatBackPos);
            Assert.Equal(2, (int)State(play, "tia")["plots"]["41"]);
        }

        [Fact]
        public void ForcedTaskIsAcceptedAndAsksForTheBattle()
        {
            using var play = With("uma", "{ \"6\": 0 }");
            Talk(play, 80);
            play.Do(Next);
            // A forced task needs no Yes: one Next is enough to accept it and set up checkpoint
            // 32.
            Assert.Equal(32, GameManager.Instance.PointId);
            Assert.Equal(1, GameManager.Instance.CombatBackPos);
            Assert.Equal(2, (int)State(play, "uma")["plots"]["6"]);
        }

        [Fact]
        public void ClosingThePlotRefreshesTheNpcList()
        {
            using var play = Play.InVillage("vio");
            Talk(play, 82);
            play.Do(Next);
            play.Do("click PlotUI/all/plotLast/selectT/selects[1]"); // rest: a plot without reward or task
            play.Do(Next);
            play.Hides("PlotUI");
            // After the plot closes, the NPC list is rebuilt and NPC 82 no longer has a row.
            Assert.DoesNotContain(play.Find("HallUI/npcContent").GetComponentsInChildren<NpcItem>(), i => i.Npc.id == 82);
        }

        // A battle's story over four lines: on each the light blinks with one loop, fully lit for its half-second hold.
        [Fact]
        public void BattleStoryLightBlinksOneLoopALine()
        {
            using var play = Play.InBattle(1);
            // The three lines are appended to the battle's ENTER event before the fight starts,
            // giving four lines in total.
            var dialogs = Combat.CombatController.Instance.events.First(e => e.trigger.Equals(MapEditor.Trigger.ENTER)).dialogs;
            dialogs.AddRange(new[] { "Stay close.", "Watch the trees.", "Go." }.Select(m => new MapEditor.Dialog { msg = m }));
            play.StartFight();
            var light = play.Find("BGCanvas/FightEvent/Light").GetComponent<Image>();
            for (int line = 0; line < 4; line++)
            {
                // 30 samples 0.05 s apart cover 1.5 s of each line.
                var alphas = Enumerable.Range(0, 30).Select(_ => { play.Do("wait 0.05"); return light.color.a; }).ToList();
                // A half-second hold at full alpha spans about 10 samples; requiring at least 8
                // leaves room for frame timing.
                Assert.True(alphas.Count(a => a == 1f) >= 8);
                play.Do("click BGCanvas/FightEvent/all/next");
            }
        }

        // A player whose open plots (id: status) are these.
        static Play With(string user, string plots) => Play.InVillage(user, p => p.Server.Table("player")["plots"] = JObject.Parse(plots));

        // Clicks the hall's item of that NPC.
        static void Talk(Play play, int npcId)
        {
            // Every NPC row is a clone with the same name, so the row is found by its NPC id and
            // its order among the children.
            var items = play.Find("HallUI/npcContent").GetComponentsInChildren<NpcItem>();
            // `FindIndex` gives the child's position for the `#` suffix; it yields -1 when the NPC
            // has no row.
            play.Do("click HallUI/npcContent/npcItem(Clone)#" + System.Array.FindIndex(items, i => i.Npc.id == npcId));
        }

        /// <summary>
        /// Sums every stack of item 3002, so split stacks count together.
        /// </summary>
        static int Ore(Play play, string user) => State(play, user)["items"].Where(i => (int)i["itemId"] == 3002).Sum(i => (int)i["num"]);

        /// <summary>
        /// Side is 1 or 2, the two portraits of the dialog panel.
        /// </summary>
        static RawImage Picture(Play play, int side) => play.Find("PlotUI/all/plotDialog/picture" + side).GetComponent<RawImage>();

        /// <summary>
        /// Accounts are keyed by "steam:" plus the name, and `S` is the live state object; changes
        /// made to it are seen by the server's later requests.
        /// </summary>
        static JObject State(Play play, string user) => play.Server.Accounts["steam:" + user].S;
    }
}
