/*
 * Covers the abyss trial scene: the hall that shows a run and the ranks, joining and summoning a
 * team, each floor card's panel (gamble, fete, statue, military, divine and the boss battle),
 * finishing a run and the leaderboard. Most tests put a JSON run into the account's `trial` field
 * before leaving the village hall, so the scene opens on a known state. `Playing` turns the base
 * run into one with a card mid-play, and `Resume` reopens that card from the hall. Checks read the
 * printed screen, component fields and the server account's state after each action.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 16: the trial (abyss tower) scene, each job run through the host against the server stand-in.
    public class TrialTests
    {
        // A run on floor 12 with two of the block's floors played, a statue raised, a wounded and a fallen hero.
        const string Run = "{ status: 0, gold: 35, floor: 12, floorCard: [5, 2], equip: { weaponId: 1101, armorId: 0, drugId: 0, decorationId1: 0, decorationId2: 0 },"
            + " hero: [ { id: 1, hp: 60, maxHp: 120, status: 0 }, { id: 2, hp: 0, maxHp: 90, status: 1 } ], skill: { current: [] },"
            + " statue: { war: 2, guard: 0, cure: 0, arcane: 0, triumph: 0, greed: 0 }, card: { select: 0 } }";

        // A named player taken from the village hall to the trial hall, with the given run on the server.
        static Play InHall(string user, string run = null, System.Action<Play> before = null)
        {
            // The run has to be in place before the transmit click, because the trial scene reads
            // it when it loads.
            var play = Play.InVillage(user);
            if (run != null) play.Server.Accounts["steam:" + user].S["trial"] = JObject.Parse(run);
            // The hook runs after the run is set and before the transmit, for extra accounts or
            // equipment.
            before?.Invoke(play);
            play.Do("click HallUI/transmit");
            // Three seconds give the scene change time to finish before anything is read.
            play.Do("wait 3");
            return play;
        }

        [Fact]
        public void TheHallShowsTheRunAndTheRanks()
        {
            using var play = InHall("hana", Run, p =>
            {
                p.Account("zed@example.com", "secret1", "zed");
                p.Server.Accounts["zed@example.com"].S["trialBest"] = JObject.Parse("{ point: 500, hero: [1] }");
                p.Server.Accounts["steam:hana"].S["trialBest"] = JObject.Parse("{ point: 80, hero: [2] }");
            });
            // The controller holds 100 award entries once the scene has loaded.
            Assert.Equal(100, Singleton<Trial.TrialController>.Instance.awards.Count);
            // Floor 12 with two cards played puts the block's first show at floor 11 (12 − 2 + 1);
            // show i holds floor 11 + i and card `floorCard[i]`.
            play.Shows("towerShows[0] [hover]\n      floorT \"11\"");
            play.Shows("Name \"hana\"\n    gold \"35\"");
            play.Shows("hpT \"60/120\"\n      Name \"Knight\"");
            play.Shows("hpT \"0/90\"\n      Name \"Archer\"");
            // Statue level over the maximum of 5: war 2 fills 0.4.
            Assert.Equal(0.4f, play.Find("TrialUI/hallUI/statues/statueShows[0]").GetComponent<Trial.StatueShow>().levelT.fillAmount, 3);
            Assert.Equal(1101, play.Find("TrialUI/hallUI/equipShows[0]").GetComponent<Trial.EquipShow>().VEquip.id);
            // Summon is disabled because the run already has a team.
            play.Shows("summon [button disabled]");
            // Card 5 in `floorCard[0]` is drawn with the Gamble texture.
            Assert.Equal("Gamble", play.Find("TrialUI/hallUI/towerShows[0]").GetComponent<Trial.TowerShow>().cardRaw.texture.name);
            // Ranks are sorted by best point, 500 ahead of 80.
            play.Shows("rankShows[0]\n      rank \"1\"\n      Name \"zed\"\n      score \"500\"");
            // A rank row with no player shows "**".
            play.Shows("rankShows[2]\n      rank \"**\"");
            // The player's own row repeats their rank and score apart from the list.
            play.Shows("rankeMe\n      rank \"2\"\n      Name \"hana\"\n      score \"80\"");
            play.Do("hover TrialUI/hallUI/towerShows[0]");
            play.Shows("MouseTipsName \"Gamble: bet on the dice.\"");
            play.Do("hover TrialUI/hallUI/equipShows[0]");
            play.Shows("MouseTipsCommon\n  Info\n    text \"<size=25><color=#FFB32BFF>Wooden Sword</color>");
            play.Do("click TrialUI/hallUI/back");
            play.Do("wait 3");
            // Back returns to the village, where the hall is found again.
            Assert.NotNull(Object.FindObjectOfType<HallUI>());
        }

        // Clicks the i-th child of the object at path (pooled rows share one name).
        static void ClickChild(Play play, string path, int i)
        {
            // Clicking by child index reaches one pooled row among clones that share a name;
            // `Settle` and the screen command then follow the click, so the next check sees its
            // result.
            Pointer.Click(play.Find(path).transform.GetChild(i).gameObject);
            Example.Program.Settle();
            play.Do("screen");
        }

        [Fact]
        public void JoinAndSummonATeamWithEquipment()
        {
            using var play = InHall("ivo");
            play.Do("click TrialUI/hallUI/start");
            // Joining asks for a confirm before the run starts and the end and next buttons
            // appear.
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Shows("end [button]\n    next [button]");
            play.Do("click TrialUI/hallUI/summon");
            play.Do("click TrialUI/summonUI/team/heroSelects[0]");
            play.Do("hover TrialUI/summonUI/summonHero/content/heroItem(Clone)");
            play.Shows("HeroAttr\n  info \"Knight\\nHP 300");
            // Picking child 2 and then child 0 fills the team in click order: the Priest first,
            // then the Knight.
            ClickChild(play, "TrialUI/summonUI/summonHero/content", 2);
            ClickChild(play, "TrialUI/summonUI/summonHero/content", 0);
            play.Do("click TrialUI/summonUI/summonHero/sure");
            play.Do("click TrialUI/summonUI/openEquip");
            // The first weapon in the list is 1101, which the run then wears.
            play.Do("click TrialUI/summonUI/summonEquip/contents[0]/equipItem(Clone)");
            play.Do("click TrialUI/summonUI/summonEquip/sure");
            play.Do("click TrialUI/summonUI/sureSummon");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Shows("heroShows[0]\n      hpT \"70/70\"\n      Name \"Priest\"\n    heroShows[1]\n      hpT \"300/300\"\n      Name \"Knight\"");
            play.Shows("summon [button disabled]");
            var run = play.Server.Accounts["steam:ivo"].S;
            // The account's trial tickets read 2 after joining.
            Assert.Equal(2, (int)run["trialTickets"]);
            Assert.Equal(1101, (int)run["trial"]["equip"]["weaponId"]);
        }

        // The run above with the given card being played (price 10, no use yet).
        static string Playing(int card) => Run.Replace("{ status: 0,", "{ status: 1,").Replace("card: { select: 0 }", $"card: {{ select: {card}, gold: 10, times: 0 }}");

        // From the hall: "next" finds the unfinished card and the player goes on with it.
        static void Resume(Play play)
        {
            // With the run's status at 1, next reopens the unfinished card after the confirm
            // instead of drawing a new one.
            play.Do("click TrialUI/hallUI/next");
            play.Do("click TipsManager(Clone)/confirm/confirm");
        }

        /// <summary>
        /// Reads the live run object, so checks see each server change at once.
        /// </summary>
        static JToken RunOf(Play play, string user) => play.Server.Accounts["steam:" + user].S["trial"];

        // Joined, with the knight and the archer summoned, on the tenth floor: the archer falls, the knight beats the boss.
        [Fact]
        public void ARunFromJoiningThroughAWonBossBattleReportsTheSurvivors()
        {
            using var play = InHall("tom");
            play.Do("click TrialUI/hallUI/start");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Do("click TrialUI/hallUI/summon");
            play.Do("click TrialUI/summonUI/team/heroSelects[0]");
            // Child 1 and then child 0 give the Archer and the Knight, the order the hall shows
            // later.
            ClickChild(play, "TrialUI/summonUI/summonHero/content", 1);
            ClickChild(play, "TrialUI/summonUI/summonHero/content", 0);
            play.Do("click TrialUI/summonUI/summonHero/sure");
            play.Do("click TrialUI/summonUI/sureSummon");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            // Changing the run on the server after the summon moves the next draw to the tenth
            // floor.
            RunOf(play, "tom")["floor"] = 9; // the tenth floor draws the boss card
            GameManager.Instance.LoadCheckpoint(1); // a checkpoint left before: its map and story stay loaded
            play.Do("click TrialUI/hallUI/next");
            play.Shows("cardItem(Clone) [click]\n        Name \"Boss battle: fight the boss of the floor.\"");
            play.Do("click TrialUI/cardUI/content/cardItem(Clone)");
            play.Do("wait 3");
            // The boss card is 4, and status 1 keeps it open while the battle runs.
            Assert.Equal(4, (int)RunOf(play, "tom")["card"]["select"]);
            Assert.Equal(1, (int)RunOf(play, "tom")["status"]); // the card stays to resume until the battle ends
            Assert.Equal(CombatMode.Trial, GameManager.Instance.CombatMode);
            play.Do("click OverlayCanvas/PrepareUI/openEnemy");
            play.Shows("enemyLook\n      close [button]"); // the preview opens (a boss floor has no other enemies)
            // The prepare screen places each hero by clicking its pooled row.
            ClickChild(play, "OverlayCanvas/PrepareUI/content", 0);
            ClickChild(play, "OverlayCanvas/PrepareUI/content", 1);
            play.Do("click OverlayCanvas/PrepareUI/start");
            play.Do("click BGCanvas/FightPanel/start");
            play.Shows("Loss conditions：</color></size>\\n   All your heroes fall");
            var heroes = Combat.CombatController.Instance.Heroes;
            // The hits are dealt directly: 1000 damage fells the Archer and 100000 ends the boss,
            // which wins the battle with the Knight standing.
            heroes.Single(h => h.cname == "Archer").Damaged(new Damage(0, 0, 1000));
            heroes.Single(h => h.cname == "Knight").Attack(Combat.CombatController.Instance.boss, new Damage(0, 0, 100000));
            play.Do("wait 1");
            play.Do("click BGCanvas/ResultUI/next");
            // The win pays 30 abyss coins, which become the whole of the new run's gold.
            play.Shows("trial \"30\"");
            play.Do("click BGCanvas/ResultUI/resultReward/back");
            play.Do("wait 3");
            // The fallen Archer comes back at 0/200 and the Knight at full 300/300.
            play.Shows("gold \"30\"\n    heroShows[0]\n      hpT \"0/200\"\n      Name \"Archer\"\n    heroShows[1]\n      hpT \"300/300\"\n      Name \"Knight\"");
            // The tenth floor done, the block moves on to floor 11.
            play.Shows("towerShows[0] [hover]\n      floorT \"11\"");
            play.Do("click TrialUI/hallUI/next"); // the trial scene loaded again: a pick is sent once
            play.Do("click TrialUI/cardUI/content/cardItem(Clone)");
            // A second trial scene load must not leave an extra card listener behind, or the pick
            // would be sent again and refused.
            play.Hides("Invalid request.");
        }

        [Fact]
        public void GambleBetsOnTheDiceThenPasses()
        {
            using var play = InHall("gus", Playing(5));
            Resume(play);
            // A gamble card gives 3 bets.
            play.Shows("times \"剩余次数：3 / 3\"");
            play.Do("click TrialUI/gambleUI/wagerGroup/wager50");
            play.Do("click TrialUI/gambleUI/sides/singleT");
            // A 50 bet against 35 gold is refused with the coin-shortage message and uses no bet.
            play.Do("click TrialUI/gambleUI/bet");
            play.Shows("深渊币不足！");
            play.Do("click TrialUI/gambleUI/wagerGroup/wager20");
            play.Do("click TrialUI/gambleUI/bet");
            // The 20 bet is taken and one bet is used: 2 of 3 remain.
            play.Shows("times \"剩余次数：2 / 3\"");
            var gamble = play.Find("TrialUI/gambleUI").GetComponent<Trial.GambleUI>();
            // The shown face is the rolled texture's index in `dices` plus one.
            int face = gamble.dices.IndexOf(gamble.dice.texture) + 1;
            // The bet is on `singleT`: an odd face pays 35 + 20 = 55, an even one leaves 35 − 20 =
            // 15.
            Assert.Equal(face % 2 == 1 ? 55 : 15, (int)RunOf(play, "gus")["gold"]);
            play.Do("click TrialUI/gambleUI/cancel");
            // Passing on the rest of the card moves on to floor 13, which draws the Gamble card
            // again.
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Shows("towerShows[2] [hover]\n      floorT \"13\"");
            Assert.Equal("Gamble", play.Find("TrialUI/hallUI/towerShows[2]").GetComponent<Trial.TowerShow>().cardRaw.texture.name);
        }

        [Fact]
        public void FeteRevivesAFallenHero()
        {
            using var play = InHall("fay", Playing(6));
            Resume(play);
            // `dieHeroes[1]` is the fallen Archer, and the prompt quotes the card's price of 10.
            play.Do("click TrialUI/feteUI/dieHeroes[1]");
            play.Shows("tip \"花费<color=green>10</color>深渊币复活Archer？\"");
            play.Do("click TrialUI/feteUI/sure");
            // Revival brings the Archer back at full HP, and gold drops from 35 to 25.
            play.Shows("hpT \"90/90\"\n      Name \"Archer\"");
            play.Shows("gold \"25\"");
        }

        [Fact]
        public void ShamanRaisesAStatueUpToLevelFive()
        {
            // War starts at 5, the maximum, so raising it must fail.
            using var play = InHall("sam", Playing(7).Replace("war: 2", "war: 5"));
            Resume(play);
            play.Do("click TrialUI/statueUI/statues[0]");
            play.Do("click TrialUI/statueUI/up");
            // The full-level message blocks the raise and changes nothing.
            play.Shows("该神像等级已满！无法升级！");
            play.Do("click TrialUI/statueUI/statues[2]");
            play.Do("click TrialUI/statueUI/up");
            // Cure goes from 0 to 1, which fills 1/5 = 0.2.
            Assert.Equal(1, (int)RunOf(play, "sam")["statue"]["cure"]);
            Assert.Equal(0.2f, play.Find("TrialUI/statueUI/statues[2]").GetComponent<Trial.StatueItem>().level.fillAmount, 3);
            play.Do("click TrialUI/statueUI/cancel");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            // The raise costs the card's 10: 35 becomes 25, and leaving the card moves the run to
            // floor 13.
            play.Shows("gold \"25\"");
            Assert.Equal(13, (int)RunOf(play, "sam")["floor"]);
        }

        [Fact]
        public void MilitarySwapsTheEquipmentForCoins()
        {
            using var play = InHall("max", Playing(9));
            Resume(play);
            // `contents[1]` holds a second-slot item, picked from the account's equipment.
            play.Do("click TrialUI/militaryUI/contents[1]/equipItem(Clone)");
            play.Do("click TrialUI/militaryUI/sure");
            play.Shows("花费<color=green>10</color>深渊币更换你的装备？");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            // The hall's slot 1 now shows 4101 while the weapon id stays 1101, so the swap touched
            // only that slot.
            Assert.Equal(4101, play.Find("TrialUI/hallUI/equipShows[1]").GetComponent<Trial.EquipShow>().VEquip.id);
            Assert.Equal(1101, (int)RunOf(play, "max")["equip"]["weaponId"]);
            play.Shows("gold \"25\"");
        }

        // A second copper ring crafted, the run wearing the two: taking the first off leaves the second in its grid.
        [Fact]
        public void MilitaryKeepsEachOfTwoSameRingsInItsOwnGrid()
        {
            // The extra account equipment with id 7 is the second ring, so each worn ring has its
            // own owned copy.
            using var play = InHall("rin", Playing(9).Replace("decorationId1: 0, decorationId2: 0", "decorationId1: 5119, decorationId2: 5119"),
                p => ((JArray)p.Server.Accounts["steam:rin"].S["equips"]).Add(JObject.Parse("{ id: 7, equipId: 5119 }")));
            Resume(play);
            // `contents[3]` lists the ring; clicking it takes the first ring off.
            play.Do("click TrialUI/militaryUI/contents[3]/equipItem(Clone)");
            play.Do("click TrialUI/militaryUI/sure");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            // Only the first ring slot clears; the second keeps its 5119, so two same ids don't
            // share a grid.
            Assert.Equal(0, (int)RunOf(play, "rin")["equip"]["decorationId1"]);
            Assert.Equal(5119, (int)RunOf(play, "rin")["equip"]["decorationId2"]);
        }

        [Fact]
        public void DivineLiftsTheMonsterPassives()
        {
            // One monster passive (3) is active, so the divine card has something to lift.
            using var play = InHall("dia", Playing(8).Replace("current: []", "current: [3]"));
            Resume(play);
            play.Shows("tip \"花费<color=green>10</color>深渊币接受神的祝福，解除魔物的被动技能？\"");
            play.Do("click TrialUI/divineUI/sure");
            // Accepting the blessing empties the active list and costs 10.
            Assert.Empty(RunOf(play, "dia")["skill"]["current"]);
            play.Shows("gold \"25\"");
        }

        [Fact]
        public void FinishingTheRunShowsTheScoresAndPaysTheRewards()
        {
            using var play = InHall("fin", Run);
            play.Do("click TrialUI/hallUI/end");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            // Score is gold 35 plus the 100 boss bonus plus 0 for max-level statues (war is only
            // at 2): 135.
            play.Shows("rewardUI\n    goldScore \"Abyss coin score: 35\"\n    bossScore \"Boss battle bonus: 100\"\n    statueScore \"Max-level statue bonus: 0\"\n    totalScore \"Total score: 135\"");
            play.Shows("awardGold(Clone) \"135\"\n      awardBox(Clone) [hover]\n        numT \"2\"\n      awardBox(Clone) [hover]\n        numT \"1\"");
            play.Do("click TrialUI/rewardUI/sure");
            play.Hides("rewardUI");
            play.Shows("start [button]");
            // The finished run becomes the player's best, ranked first with 135.
            play.Shows("rankeMe\n      rank \"1\"\n      Name \"fin\"\n      score \"135\"");
            // The 135 gold is added to the account's 1000.
            Assert.Equal(1135, (int)play.Server.Accounts["steam:fin"].S["info"]["gold"]);
            Assert.Equal(3, (int)play.Server.Accounts["steam:fin"].S["info"]["normalBox"]); // the player's one and two won
            Assert.Equal(1, (int)play.Server.Accounts["steam:fin"].S["info"]["middleBox"]);
        }

        [Fact]
        public void TheLeaderboardShowsRewardsAndLineups()
        {
            // Three accounts with best scores 500, 80 and 20 fill the leaderboard; the last one
            // has an empty lineup.
            using var play = InHall("rik", null, p =>
            {
                p.Account("zed@example.com", "secret1", "zed");
                p.Account("nil@example.com", "secret1", "nil");
                p.Server.Accounts["zed@example.com"].S["trialBest"] = JObject.Parse("{ point: 500, hero: [1, 2] }");
                p.Server.Accounts["steam:rik"].S["trialBest"] = JObject.Parse("{ point: 80, hero: [3] }");
                p.Server.Accounts["nil@example.com"].S["trialBest"] = JObject.Parse("{ point: 20, hero: [] }");
            });
            play.Do("click TrialUI/hallUI/rankOpen");
            // The top row shows the score, the reward tickets and the hero figure for that rank.
            play.Shows("rankItem(Clone) [click]\n        rank \"1\"\n        Name \"zed\"\n        score \"500\"\n        ticket \"5\"\n        hero \"3\"");
            play.Shows("rankMe [click]\n      rank \"2\"\n      Name \"rik\"\n      score \"80\"\n      ticket \"4\"");
            // The first place uses the medal texture named "1".
            Assert.Equal("1", play.Find("TrialUI/rankUI/content/rankItem(Clone)").GetComponent<Trial.RankItem>().medal.texture.name);
            ClickChild(play, "TrialUI/rankUI/content", 0);
            // Lineup ids 1 and 2 show as the Knight and the Archer.
            play.Shows("RankHeroItem[0]\n          Name \"Knight\"\n        RankHeroItem[1]\n          Name \"Archer\"\n      close [button]");
            play.Do("click TrialUI/rankUI/heroShow/close");
            // This row's lineup is empty, so the empty-lineup message shows and the lineup panel
            // stays hidden.
            ClickChild(play, "TrialUI/rankUI/content", 4);
            play.Shows("此玩家阵容为空！");
            play.Hides("heroShow");
            play.Do("click TrialUI/rankUI/close");
            play.Shows("hallUI");
        }

        [Fact]
        public void AfterTheSummonTheMilitaryCardAloneTakesTheEquipmentClicks()
        {
            // An empty hero list lets the summon run mid-card, with the military card still open.
            using var play = InHall("mia", Playing(9).Replace("hero: [ { id: 1, hp: 60, maxHp: 120, status: 0 }, { id: 2, hp: 0, maxHp: 90, status: 1 } ]", "hero: []"));
            play.Do("click TrialUI/hallUI/summon");
            play.Do("click TrialUI/summonUI/team/heroSelects[0]");
            ClickChild(play, "TrialUI/summonUI/summonHero/content", 0);
            play.Do("click TrialUI/summonUI/summonHero/sure");
            play.Do("click TrialUI/summonUI/openEquip");
            // The equipment page is confirmed with no pick, so the summon grids stay empty.
            play.Do("click TrialUI/summonUI/summonEquip/sure");
            play.Do("click TrialUI/summonUI/sureSummon");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            Resume(play);
            play.Do("click TrialUI/militaryUI/contents[1]/equipItem(Clone)");
            // Only the military panel places the clicked item in its grid.
            Assert.NotNull(play.Find("TrialUI/militaryUI/grids[1]").GetComponent<Trial.EquipGrid>()._equipItem);
            // The summon panel's matching grid stays empty: its equipment click handling no longer
            // answers once the summon is done.
            Assert.Null(play.Find("TrialUI/summonUI/summonEquip/grids[1]").GetComponent<Trial.EquipGrid>()._equipItem);
        }
    }
}
