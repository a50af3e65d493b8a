/*
 * Drives the village market through a booted game, clicking panel paths as a player would and
 * checking both the screen and the account JObject the test server keeps. InMarket boots a player,
 * empties their equipment and opens the market, then hands back that server state. The tests edit
 * it between clicks and read it back to see what was recorded. Have and Give read and add item
 * stacks in that state, and Heroes reads the tavern list as it stands on screen. Each test covers
 * one job: panel buttons, tavern sign-in and hiring, crafting, facility upgrades, rat gathering
 * and a failed guild query.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 8: the village market, each job run through the host against the server stand-in.
    public class MarketTests
    {
        /// <summary>
        /// P is the market's root path. Dialog already carries the "click " verb, so Dialog +
        /// "sign" is a whole command, while Employ, Weapon and Rat are bare paths that need a verb
        /// or go to Find.
        /// </summary>
        const string P = "VillageUI/marketUI/", Dialog = "click " + P + "wineUI/dialogGo/", Employ = P + "wineUI/employUI/",
            Weapon = P + "weaponUI/", Rat = P + "ratUI/";

        // A player in the village with the market open, and the server's state of that player.
        static Play InMarket(string user, out JObject state, Action<Play> beforeBoot = null)
        {
            var play = Play.InVillage(user, beforeBoot);
            state = play.Server.Accounts["steam:" + user].S;
            state["equips"] = new JArray(); // no equipment yet
            play.Do("click HallUI/market");
            return play;
        }

        /// <summary>
        /// Sums num over every stack with that itemId, whatever its pos or status, and gives 0 when
        /// none match. The depot stack added in the workshop test is counted too, which is why two
        /// of item 101 remain after crafting uses the two in the bag.
        /// </summary>
        static int Have(JObject state, int itemId) => state["items"].Where(i => (int)i["itemId"] == itemId).Sum(i => (int)i["num"]);

        /// <summary>
        /// Appends a new stack rather than topping up an existing one; its id is 50 plus the
        /// itemId, so Give(state, 201, 9) adds a stack with id 251 at pos 9 and status 1.
        /// </summary>
        static void Give(JObject state, int itemId, int num) =>
            ((JArray)state["items"]).Add(new JObject { ["id"] = 50 + itemId, ["itemId"] = itemId, ["num"] = num, ["pos"] = 9, ["status"] = 1 });

        /// <summary>
        /// Only active children are read, in their order under content, so entries a search has
        /// hidden are left out and the asserted order is the on-screen order.
        /// </summary>
        static string[] Heroes(Play play)
        {
            var content = play.Find(Employ + "main/content").transform;
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i))
                .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<EmployItem>().VHero.name).ToArray();
        }

        /// <summary>
        /// Checks that each market button opens its panel, that unused follow-up slots stay hidden,
        /// and that lit gear follows the server's equips each time a workshop reopens.
        /// </summary>
        [Fact]
        public void MarketButtonsOpenTheirPanels()
        {
            using var play = InMarket("hub", out var state, p => GameManager.EquipRelations.Clear()); // static: this boot's only
            state["equips"] = JArray.Parse("[{ id: 1, equipId: 3101 }, { id: 2, equipId: 5101 }]");
            // Gear with one follow-up and three slots for them: both empty slots are hidden.
            foreach (var slots in new[] { P + "drugUI/drugItem/Child", Weapon + "wood/woodItem/Child" })
                new GameObject("slot2").transform.SetParent(play.Find(slots).transform);
            play.Hides("wineUI");
            foreach (var name in new[] { "wine", "weapon", "armor", "decoration", "drug", "rat" })
            {
                play.Do("click " + P + (name == "rat" ? "ratUnion" : name));
                Assert.True(play.Find(P + name + "UI").activeInHierarchy);
            }
            Assert.False(play.Find(P + "drugUI/drugItem/Child/slot2").activeSelf);
            Assert.False(play.Find(Weapon + "wood/woodItem/Child/slot2").activeSelf);
            // Gear the player no longer has is no longer lit when its workshop opens again.
            var drug = play.Find(P + "drugUI/drugItem").GetComponent<MarketEquipItem>();
            // Looked up again on each call instead of held, so the last assertion reads whichever
            // item carries 5101 after the decoration panel reopens.
            Func<MarketEquipItem> ring = () => play.Find(P + "decorationUI/content").GetComponentsInChildren<MarketEquipItem>().First(i => i.Equip.id == 5101);
            Assert.True(drug.IsLight && ring().IsLight);
            state["equips"] = new JArray();
            // Closing and reopening each workshop is what makes it read the emptied equips again;
            // without the round trip the final assertion would check the panel as first built.
            foreach (var name in new[] { "drug", "decoration" })
            {
                play.Do("click " + P + name + "UI/close");
                play.Do("click " + P + name);
            }
            Assert.False(drug.IsLight || ring().IsLight);
        }

        /// <summary>
        /// Sign-in costs 100 gold. With 50 it is refused; with 1000 the player ends on 900 with six
        /// of item 99999, and a third try the same day is turned away.
        /// </summary>
        [Fact]
        public void TavernSignInGivesAGiftOnceADayForGold()
        {
            using var play = InMarket("sig", out var state);
            state["info"]["gold"] = 50;
            play.Do("click " + P + "wine");
            play.Do(Dialog + "sign");
            play.Shows("dialog \"Did you bring enough money? I don't give credit.\"");
            state["info"]["gold"] = 1000;
            play.Do(Dialog + "cancel");
            play.Do(Dialog + "sign");
            play.Shows("they left you some small gifts.\"\n        sure [button] \"See the gifts\"");
            Assert.Equal(900, (int)state["info"]["gold"]);
            Assert.Equal(6, Have(state, 99999));
            play.Do(Dialog + "cancel");
            play.Do(Dialog + "sign");
            play.Shows("dialog \"Once a day is enough.");
        }

        [Fact]
        public void TavernListsSearchesShowsAndHiresHeroes()
        {
            // The tavern knows four heroes.
            using var play = InMarket("hir", out var state, p => ((JArray)p.Server.Table("heroes")).Where(h => !new[] { 1, 2, 41, 42 }.Contains((int)h["id"])).ToList().ForEach(h => h.Remove()));
            play.Do("click " + P + "wine");
            play.Do(Dialog + "employ");
            play.Do(Dialog + "sure");
            Assert.Equal(new[] { "Archer", "Priest", "Mage" }, Heroes(play)); // by ticket, the locked Mage last
            // Five tickets at the start and two after the Archer is hired, so the Archer costs
            // three; the Priest's five are then more than is left.
            play.Shows("ticketNum \"5\"");
            play.Do("type " + Employ + "nameInput Priest");
            play.Do("click " + Employ + "search");
            Assert.Equal(new[] { "Priest" }, Heroes(play));
            play.Do("type " + Employ + "nameInput");
            play.Do("click " + Employ + "main/typeT/Output");
            play.Do("click " + Employ + "search");
            Assert.Equal(new[] { "Archer", "Mage" }, Heroes(play));
            play.Do("click " + Employ + "main/content/employ(Clone)");
            play.Shows("heroName \"Archer\"\n          attr \"HP 200\\nShield 20\\nAttack 45");
            Assert.False(play.Find(Employ + "main").activeSelf);
            play.Do("click " + Employ + "heroDetails/close");
            Assert.True(play.Find(Employ + "main").activeSelf);
            play.Do("type " + Employ + "nameInput Mage");
            play.Do("click " + Employ + "search");
            play.Do("click " + Employ + "main/content/employ(Clone)/buy");
            play.Shows("note \"This hero is not available yet.\"");
            play.Do("type " + Employ + "nameInput");
            play.Do("click " + Employ + "search");
            play.Do("click " + Employ + "main/content/employ(Clone)/buy");
            play.Shows("content \"Hire Archer?\"");
            play.Do("click " + Employ + "employPay/employ");
            play.Shows("note \"Hero hired!\"");
            play.Shows("ticketNum \"2\"");
            Assert.Equal(new[] { "Mage" }, Heroes(play));
            Assert.Equal(2, (int)state["heroes"].First(h => (int)h["heroId"] == 2)["status"]);
            // The Priest costs 5 tickets.
            play.Do("click " + Employ + "main/typeT/Output");
            play.Do("click " + Employ + "search");
            play.Do("click " + Employ + "main/content/employ(Clone)/buy");
            play.Do("click " + Employ + "employPay/employ");
            play.Shows("note \"You don't have enough.\"");
        }

        [Fact]
        public void WorkshopCraftsWithTheMaterialsAndGoldItNeeds()
        {
            using var play = InMarket("smi", out var state);
            ((JArray)state["items"]).Add(JObject.Parse("{ id: 90, itemId: 101, num: 2, pos: 0, status: 2 }")); // in the depot, out of reach
            play.Do("click " + P + "weapon");
            Assert.True(play.Find(Weapon + "tipToggle").GetComponent<Toggle>().isOn); // first visit
            var sword = play.Find(Weapon + "wood/woodItem").GetComponent<MarketEquipItem>();
            Assert.Equal(1101, sword.Equip.id);
            Assert.Equal(1102, play.Find(Weapon + "wood/woodItem/Child/slot0").GetComponent<MarketEquipItem>().Equip.id);
            play.Do("click " + Weapon + "wood/woodItem");
            // The depot stack of item 101 does not count toward the two the sword needs, so the
            // count reads 0/2 and the craft fails; once given, the sword costs 50 of 1000 gold.
            play.Shows("Num \"0/2\"");
            play.Shows("gold \"50\"");
            play.Do("click " + Weapon + "compound/compose");
            play.Shows("note \"You don't have enough.\"");
            Give(state, 101, 2);
            play.Do("click " + Weapon + "wood/woodItem");
            play.Do("click " + Weapon + "wood/woodItem");
            play.Shows("Num \"2/2\"");
            play.Do("click " + Weapon + "compound/compose");
            Assert.True(sword.IsLight);
            Assert.Equal(950, (int)state["info"]["gold"]);
            Assert.Equal(2, Have(state, 101));
            play.Do("click " + Weapon + "close");
            play.Do("click " + P + "weapon");
            Assert.False(play.Find(Weapon + "tipToggle").GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void WorkshopRefusesGearBeforeItsParentOrFacilityLevel()
        {
            using var play = InMarket("ref", out var state);
            Give(state, 201, 9);
            play.Do("click " + P + "weapon");
            play.Do("click " + Weapon + "iron/ironItem/Child/slot0");
            play.Do("click " + Weapon + "compound/compose");
            play.Shows("note \"Craft the previous equipment first.\"");
            play.Do("click " + Weapon + "iron/ironItem");
            play.Do("click " + Weapon + "compound/compose");
            play.Do("click " + Weapon + "iron/ironItem/Child/slot0");
            play.Do("click " + Weapon + "compound/compose");
            play.Shows("note \"Your level is too low.\"");
            // Only 2101, the iron item, was crafted: its follow-up is refused first for lacking
            // its parent and then for the smithy's level, even with nine of item 201.
            Assert.Equal(new[] { 2101 }, state["equips"].Select(e => (int)e["equipId"]));
        }

        [Fact]
        public void FacilityLevelsUpForItsCostUntilTheTop()
        {
            using var play = InMarket("lvl", out var state);
            play.Do("click " + P + "weapon");
            play.Do("click " + Weapon + "up");
            // Going from level 1 to 2 costs 300 gold and two of item 201. After the upgrade, gold
            // falls from 1000 to 700, and since level 2 is the top, the next click is refused.
            play.Shows("numT \"0/2\"\n        content \"Upgrade from level 1?\\nIt costs:\"\n        gold \"300\"");
            play.Do("click " + Weapon + "levelUp/up");
            play.Shows("note \"You don't have enough.\"");
            Give(state, 201, 2);
            play.Do("click " + Weapon + "up");
            play.Do("click " + Weapon + "levelUp/up");
            play.Hides("levelUp");
            Assert.Equal(2, (int)state["facility"]["smithy"]);
            Assert.Equal(700, (int)state["info"]["gold"]);
            play.Do("click " + Weapon + "up");
            play.Shows("note \"Already at the highest level.\"");
        }

        [Fact]
        public void RatsGatherAreFedAndBringTheirFindsBack()
        {
            using var play = InMarket("rat", out var state);
            play.Do("click " + P + "close");
            play.Do("click HallUI/collect");
            // All five rats are free at the start; sending two leaves 3/5. An hour's farm trip
            // costs 40 gold, taking 1000 down to 960.
            play.Shows("ratNum \"5/5\"");
            play.Do("click " + Rat + "content/add");
            play.Do("click " + Rat + "content/add");
            play.Do("click " + Rat + "content/chooseT/1h");
            play.Shows("gold \"40\"");
            play.Do("click " + Rat + "content/start");
            play.Shows("ratNum \"3/5\"");
            Assert.Equal(960, (int)state["info"]["gold"]);
            play.Do("click " + Rat + "types/mine"); // the gold row, hidden while the farm gathers, shows the mine's cost
            play.Shows("gold \"0\"\n");
            play.Do("click " + Rat + "types/farm");
            play.Do("hover HallUI/collect");
            play.Shows("farmT \"00:59:5");
            play.Shows("oreT \"Idle\"");
            // Bread fed to the farm's rat takes half an hour off.
            play.Do("click " + Rat + "farmRat");
            play.Do("click " + Rat + "feedRat/content/foodItem(Clone)");
            // Feeding one bread leaves one of item 301 in the bag and cuts the time to just under
            // half an hour, both in the panel and in the hover tip.
            play.Shows("timeLeave \"00:29:5");
            play.Do("hover HallUI/collect");
            play.Shows("farmT \"00:29:5");
            Assert.Equal(1, Have(state, 301));
            state["rats"]["farm"]["end"] = DateTime.UtcNow.AddSeconds(-1);
            state["info"]["capacity"] = 5; // a full bag: the wheat comes by mail from the farm
            play.Do("click " + Rat + "content/over");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            int turned = 0;
            // The listener is added before either click so both would be counted; one TurnCard
            // event for two clicks shows the second click was ignored.
            EventManager.Instance.AddListener<TurnCard>(e => turned++);
            Pointer.Click(play.Find(Rat + "pickCard/content/cardItem(Clone)")); // clicked twice during the flip
            play.Do("click " + Rat + "pickCard/content/cardItem(Clone)");
            play.Shows("numT \"2\"");
            Assert.Equal(1, turned);
            Assert.Equal(0, Have(state, 101));
            var mail = state["mails"].Last();
            Assert.Equal((2, 101, 2), ((int)mail["content"]["access"], (int)mail["mailItems"][0]["itemId"], (int)mail["mailItems"][0]["num"]));
            play.Do("click " + Rat + "buyRat");
            // A rat costs 5 of the player's 10 rat coins, and buying one raises both numbers of
            // ratNum, from 5/5 to 6/6.
            play.Shows("text \"Buy a rat for 5 rat coins?\\nYou have 10 rat coins.\"");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Shows("ratNum \"6/6\"");
        }

        [Fact]
        public void GuildPanelWaitsForTheRatsReply()
        {
            // The rat union's query fails, so its reply never comes: the hovered panel shows no times.
            using var play = Play.InVillage("gil", p => p.Server.Route("/facility/queryRatUnion", (s, b) => new GameServer.Reply((int)Code.system_error)));
            var log = new System.IO.StringWriter();
            var console = Console.Error;
            // Standard error is captured only around the hover and restored before the assertion,
            // so the log holds just that step's output.
            Console.SetError(log);
            play.Do("hover HallUI/collect");
            Console.SetError(console);
            Assert.DoesNotContain("NullReferenceException", log.ToString());
        }
    }
}
