/*
 * Drives the village's bag, item panel, depot, auction house and lab through Play. Each test seeds
 * account JSON on the test server and sends text commands such as click, rclick and type. It then
 * checks the scene with Shows, Hides and Find, and checks the stored account. An item moves in two
 * commands: clicking its bagItem, then "click TempBagItem" with a slot path, which drops it in
 * that slot. Slots are grid clones addressed with a "#n" index.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 11: bag, item panel, depot, auction house and lab, each job run through the host against the server stand-in.
    public class BagTests
    {
        /// <summary>
        /// Prefix of the common bag grid. Append a slot index to name one slot, so Bag + 0 is the
        /// first slot.
        /// </summary>
        const string Bag = "VillageUI/bagUI/bagCommon/commonContent/bagGrid(Clone)#";

        /// <summary>
        /// Reads the num Text of the item in a slot. The ?. makes an empty slot, where Find gives
        /// null, read as null instead of throwing.
        /// </summary>
        static string Num(Play play, string slot) => play.Find(slot + "/bagItem(Clone)/num")?.GetComponent<Text>().text;

        // A player holding wheat (12 and 5), ore and a map, with no mail.
        static Play InVillage(string user) => Play.InVillage(user, p =>
        {
            // The map sits at pos 2 like the ore, but with status 3 it is listed under the special
            // tab and not in the common grid, so common slot 2 shows the ore's 3.
            p.Server.Table("player")["items"] = JArray.Parse("[{id:1,itemId:1001,num:12,pos:0,status:1},{id:2,itemId:1001,num:5,pos:1,status:1},"
                + "{id:3,itemId:1002,num:3,pos:2,status:1},{id:4,itemId:1004,num:1,pos:2,status:3}]");
            p.Server.Table("player")["mails"] = new JArray();
        });

        [Fact]
        public void BagShowsMovesMergesSortsAndExpands()
        {
            using var play = InVillage("bea");
            play.Do("click HallUI/bag");
            play.Shows("gold \"1000\"");
            // A level-1 bag has 8 slots. The upgrade at the end of this test takes 500 of the 1000
            // gold and doubles the slots to 16.
            Assert.Equal(8, play.Find("VillageUI/bagUI/bagCommon/commonContent").transform.childCount);
            Assert.Equal(new[] { "12", "5", "3" }, new[] { Num(play, Bag + 0), Num(play, Bag + 1), Num(play, Bag + 2) });
            // The special tab lists only the map, the one status-3 entry, which is why it shows
            // num 1. The second click returns to the common grid.
            play.Do("click VillageUI/bagUI/specialToggle");
            play.Shows("specialItem(Clone) [hover]\n          num \"1\"");
            play.Do("click VillageUI/bagUI/specialToggle");
            // The 5 wheat go onto the 12, the ore to the last slot; sorting brings it back beside the wheat.
            play.Do("click " + Bag + "1/bagItem(Clone)");
            play.Do("click TempBagItem " + Bag + "0");
            Assert.Equal("17", Num(play, Bag + 0));
            Assert.Null(Num(play, Bag + 1));
            play.Do("click " + Bag + "2/bagItem(Clone)");
            play.Do("click TempBagItem " + Bag + "7");
            Assert.Equal("3", Num(play, Bag + 7));
            play.Do("click VillageUI/bagUI/bagCommon/sort");
            Assert.Equal("3", Num(play, Bag + 1));
            play.Do("click VillageUI/bagUI/bagLevels[0]");
            play.Shows("tips \"Upgrade this bag from level 1?\\nCost: 500 gold\"");
            play.Do("click VillageUI/bagUI/levelUp/sure");
            play.Shows("gold \"500\"");
            Assert.Equal(16, play.Find("VillageUI/bagUI/bagCommon/commonContent").transform.childCount);
        }

        [Fact]
        public void ItemPanelSplitsAStackAndLinksUsesAndSources()
        {
            using var play = InVillage("cy");
            play.Do("click HallUI/bag");
            // A right click on the 12 wheat opens itemOperate, which lists a use and a source of
            // the item.
            play.Do("rclick " + Bag + "0/bagItem(Clone)");
            play.Shows("use[0]\n        text \"鼠粮\"");
            play.Shows("access[0]\n        text \"农场\"");
            // Two presses of add bring the split count to 3. Confirming leaves 9 in slot 0, and
            // the 3 are then placed in the empty slot 5.
            play.Do("click VillageUI/itemOperate/itemSplit/add");
            play.Do("click VillageUI/itemOperate/itemSplit/add");
            play.Do("click VillageUI/itemOperate/itemSplit/yes");
            play.Hides("itemOperate");
            play.Do("click TempBagItem " + Bag + "5");
            Assert.Equal(new[] { "9", "3" }, new[] { Num(play, Bag + 0), Num(play, Bag + 5) });
            // The ore is a research material: its link leaves the bag for the lab.
            play.Do("rclick " + Bag + "2/bagItem(Clone)");
            play.Do("click VillageUI/itemOperate/itemUse/use[1]/button");
            Assert.False(play.Find("VillageUI/bagUI").activeSelf);
            Assert.True(play.Find("VillageUI/labUI").activeSelf);
        }

        [Fact]
        public void DepotPagesStoresAndMovesItemsBothWays()
        {
            const string Depot = "VillageUI/depotUI/content/depotGrid#";
            using var play = InVillage("dee");
            // Edits the account before the depot opens. store 2 gives the two pages read in pageT,
            // and seniorStore 1 gives the higher tab its single page.
            var state = play.Server.Accounts["steam:dee"].S;
            state["info"]["store"] = 2;
            state["info"]["seniorStore"] = 1;
            ((JArray)state["items"]).Add(JObject.Parse("{ id: 10, itemId: 1002, num: 7, pos: 65, status: 2 }"));
            ((JArray)state["items"]).Add(JObject.Parse("{ id: 11, itemId: 1003, num: 2, pos: 0, status: 4 }"));
            // The status-2 ore stored at pos 65 is expected in slot 1 of depot page 2, and the
            // status-4 item is expected in slot 0 of the higher tab.
            play.Do("click HallUI/depot");
            play.Shows("pageT \"1\\n一一\\n2\"");
            play.Do("click " + Bag + "0/bagItem(Clone)");
            play.Do("click TempBagItem " + Depot + "3");
            Assert.Equal("12", Num(play, Depot + 3));
            Assert.Null(Num(play, Bag + 0));
            play.Do("click VillageUI/depotUI/down");
            play.Shows("pageT \"2\\n一一\\n2\"");
            play.Do("click " + Depot + "1/bagItem(Clone)");
            play.Do("click TempBagItem " + Bag + "0");
            Assert.Equal("7", Num(play, Bag + 0));
            Assert.Null(Num(play, Depot + 1));
            play.Do("click VillageUI/depotUI/higherT");
            play.Shows("pageT \"1\\n一一\\n1\"");
            Assert.Equal("2", Num(play, Depot + 0));
        }

        [Fact]
        public void AuctionHouseSearchesPagesAndBuys()
        {
            const string Buy = "VillageUI/ahUI/ahBuy/";
            using var play = InVillage("al");
            // Another player lists wheat stacks of 1 to 9 (11 to 19 gold each) and 10 ore.
            play.Server.Answer("/steam/login", "{\"ticket\":\"7A6564\"}", null);
            var zed = play.Server.Accounts["steam:zed"];
            zed.S["info"]["auction"] = 10;
            zed.S["items"] = new JArray(Enumerable.Range(1, 10).Select(i => JObject.FromObject(new { id = i, itemId = i < 10 ? 1001 : 1002, num = i, pos = i, status = 1 })));
            // Each listing i is priced 10 + i per unit, so the wheat stacks cost 11 to 19 and the
            // ore costs 20.
            for (int i = 1; i <= 10; i++) play.Server.Answer("/auction/on", $"{{\"id\":{i},\"price\":{10 + i}}}", zed.Token);
            play.Do("click HallUI/ah");
            Assert.Equal("1000", play.Find("VillageUI/ahUI/gold").GetComponent<Text>().text);
            play.Do("click " + Buy + "search");
            play.Shows("page \"1/2\"");
            // Ten listings at 8 a page make two pages, and the ore lands on the second.
            Assert.Equal(8, play.Find(Buy + "parent").transform.childCount);
            play.Do("click " + Buy + "right");
            play.Shows("page \"2/2\"");
            play.Shows("Name \"Iron Ore\"");
            // A lower bound of 9 and type Crop leave only the wheat stack of 9, so the first
            // buyItem is that stack.
            play.Do("type " + Buy + "numLower 9");
            play.Do("type " + Buy + "typeDown Crop");
            play.Do("click " + Buy + "search");
            play.Hides("Iron Ore");
            play.Do("click " + Buy + "parent/buyItem(Clone)");
            play.Do("click " + Buy + "buy");
            play.Shows("note \"" + Localizer.GetText("GLOBAL_TIP_NORESULT") + "\"");
            // 9 wheat at 19 each cost 171, which takes the buyer from 1000 to 829 gold; the 9
            // wheat arrive by mail.
            play.Shows("gold \"829\"");
            Assert.Equal(9, (int)play.Server.Accounts["steam:al"].S["mails"].Last()["mailItems"][0]["num"]);
            // The 18 and 9 match the rates in the sell test: commission is 10% and ensure is 5% of
            // the total, rounded up from 17.1 and 8.55.
            Assert.Equal(171 - 18 + 9, (int)zed.S["mails"].Last()["gold"]);
            // Closed, the auction house doesn't open.
            play.Do("click VillageUI/ahUI/close");
            play.Server.AuctionLock = true;
            play.Do("click HallUI/ah");
            play.Shows("note \"The auction house is closed.\"");
            play.Hides("ahUI");
        }

        [Fact]
        public void AuctionHouseListsAnItemAndWithdrawsIt()
        {
            const string Sell = "VillageUI/ahUI/ahSell/";
            using var play = InVillage("sy");
            play.Do("click HallUI/ah");
            play.Do("click VillageUI/ahUI/sellT");
            Assert.Equal(5, play.Find(Sell + "parent").transform.childCount);
            play.Do("click " + Bag + "0/bagItem(Clone)");
            play.Do("click TempBagItem " + Sell + "toSell");
            // A suggested 10 each for the 12 wheat makes a total of 120; commission 12 and ensure
            // 6 are 10% and 5% of it.
            play.Shows("suggest \"10\"\n      commission \"12\"\n      ensure \"6\"");
            // 13 lies outside 20% of 10, which allows 8 to 12, so on is refused; 11 lies inside.
            play.Do("type " + Sell + "priceInput 13");
            play.Do("click " + Sell + "on");
            play.Shows("note \"The price must be within 20% of the suggested price.\"");
            play.Do("type " + Sell + "priceInput 11");
            play.Do("click " + Sell + "on");
            // 11 × 12 = 132. The 7 gold taken, 1000 to 993, is 5% of 132 (6.6) rounded up.
            play.Shows("one \"Unit price: 11\"\n          all \"Total: 132\"");
            play.Shows("gold \"993\"");
            Assert.Null(Num(play, Bag + 0));
            play.Do("click " + Sell + "parent/sellItem(Clone)");
            // Cancelling the listing mails the 12 wheat back, as the last assertion reads.
            play.Do("click " + Sell + "cancel");
            // The emptied slot is masked again.
            Assert.False(play.Find(Sell + "parent/sellItem(Clone)").GetComponent<SellItem>().IsHave);
            Assert.Equal(12, (int)play.Server.Accounts["steam:sy"].S["mails"].Last()["mailItems"][0]["num"]);
        }

        const string Lab = "VillageUI/labUI/";

        [Fact]
        public void LabShowsARecipesNeedsAndComposesIt()
        {
            using var play = InVillage("lu");
            play.Do("click HallUI/lab");
            play.Shows("recipeItem(Clone) [click]\n        Name \"Tonic\"");
            play.Do("click " + Lab + "recipes/recipeItem(Clone)");
            // 17/2 counts both wheat stacks, 12 + 5, against the 2 wheat the Tonic needs; 3/1 is
            // the ore against its 1.
            play.Shows("recipeNeed\n        recipeShow(Clone) [hover]\n          numT \"17/2\"\n        recipeShow(Clone) [hover]\n          numT \"3/1\"");
            play.Do("click " + Lab + "compose");
            // Composing takes 2 wheat, 17 down to 15, and stores one item 1003 with status 1.
            play.Shows("numT \"15/2\"");
            Assert.Contains(play.Server.Accounts["steam:lu"].S["items"], i => (int)i["itemId"] == 1003 && (int)i["num"] == 1 && (int)i["status"] == 1);
        }

        [Fact]
        public void LabStudyTeachesARecipeForItsExactMaterialsOnly()
        {
            using var play = InVillage("ly");
            play.Do("click HallUI/lab");
            // A single wheat matches no recipe, so the failed study leaves the stack at 12.
            play.Do("click " + Lab + "studyContent/studyItem(Clone)");
            play.Do("click " + Lab + "study");
            play.Shows("note \"Wrong recipe.\"");
            play.Shows("numT \"12\"");
            // Three wheat are Ration's exact materials; the study consumes them, taking the stack
            // from 12 to 9.
            for (int i = 0; i < 3; i++) play.Do("click " + Lab + "studyContent/studyItem(Clone)");
            play.Do("click " + Lab + "study");
            play.Shows("Name \"Ration\"");
            play.Shows("numT \"9\"");
        }

        [Fact]
        public void BagRefusesTakenSlotsFullStacksAndUnpaidBags()
        {
            using var play = InVillage("bo");
            // The first stack is raised to 18, so the later merge of 5 makes 23 and is refused,
            // where the first test's 17 was accepted.
            play.Server.Accounts["steam:bo"].S["items"][0]["num"] = 18;
            play.Do("click HallUI/bag");
            play.Do("click " + Bag + "2/bagItem(Clone)");
            // The ore dropped onto the wheat's slot is refused as taken; same items merge instead,
            // as in the first test.
            play.Do("click TempBagItem " + Bag + "0");
            play.Shows("note \"That slot is already taken.\"");
            play.Do("click " + Bag + "1/bagItem(Clone)");
            play.Do("click TempBagItem " + Bag + "0");
            play.Shows("note \"Too many items for that slot.\"");
            Assert.Equal(new[] { "18", "5", "3" }, new[] { Num(play, Bag + 0), Num(play, Bag + 1), Num(play, Bag + 2) });
            // This player's gold cannot pay for bagLevels[1], and the refused purchase still
            // closes levelUp.
            play.Do("click VillageUI/bagUI/bagLevels[1]");
            play.Do("click VillageUI/bagUI/levelUp/sure");
            play.Shows("note \"Not enough gold.\"");
            play.Hides("levelUp");
        }
    }
}
