/*
 * Exercises the village shop, mail, chest and tooltip panels through a booted game, comparing what
 * the screen shows with the account JObject the test server keeps. State returns that live account
 * object. Tests overwrite it before opening a panel to set gold, diamonds, items or bag capacity,
 * and read it afterwards to see what each purchase or claim recorded. Steam payment is driven
 * through SteamTest. Tooltips are driven both by hovering and by events queued straight onto
 * EventManager.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Steamworks;
using Xunit;

namespace Game.Tests
{
    // Issue 10: shop, mail, boxes and tooltips, each job run through the host against the server stand-in.
    public class ShopTests
    {
        /// <summary>
        /// Bare panel paths; each is joined to a verb for play.Do or passed alone to Find.
        /// </summary>
        const string Shop = "VillageUI/shopUI/", Mail = "VillageUI/mailUI/", Box = "VillageUI/boxUI/";

        /// <summary>
        /// Accounts are keyed "steam:" plus the user name, so this helper serves only Steam
        /// players; the email account in WithoutSteamNoServiceIsOrdered is read by its address
        /// instead.
        /// </summary>
        static JObject State(Play play, string user) => play.Server.Accounts["steam:" + user].S;

        [Fact]
        public void ShopShowsTabsAndWalletAndBuysGoodsInQuantity()
        {
            using var play = Play.InVillage("sam");
            // One stack of seven of item 99999, which the wallet shows as money[2]; money[0] is
            // the 1000 gold and money[1] the 20 diamonds.
            State(play, "sam")["items"] = JArray.Parse("[{ 'id': 1, 'itemId': 99999, 'num': 7, 'pos': 0, 'status': 3 }]");
            play.Do("click HallUI/shop");
            play.Shows("money[0] \"1000\"\n    money[1] \"20\"\n    money[2] \"7\"\n    money[3] \"0\"");
            // The first tab opens on an item locked behind reputation, so its buy button is
            // disabled; the tab at types[4] lists Bread first.
            play.Shows("reNum \"Needs Oran reputation (Friendly)\"\n        Name \"Elf Herb\"\n        moneyNum \"5\"\n        buy [button disabled]");
            play.Do("click " + Shop + "types[4]");
            play.Hides("Elf Herb");
            play.Do("click " + Shop + "content/ShopGoodsItem(Clone)/buy");
            play.Shows("tip \"How many Bread do you want to buy?\"");
            play.Do("click " + Shop + "batchBuy/add");
            // add raises the amount from 1 to 2. Two Bread at 10 gold each take gold from 1000 to
            // 980 and leave one stack of item 3001 with num 2.
            play.Do("click " + Shop + "batchBuy/sure");
            play.Shows("AwardItem(Clone) [hover]\n        numT \"2\"");
            play.Do("click AwardUI/all/sure");
            play.Hides("batchBuy");
            play.Shows("money[0] \"980\"");
            Assert.Equal(2, (int)State(play, "sam")["items"].Single(i => (int)i["itemId"] == 3001)["num"]);
        }

        [Fact]
        public void BuyingGoodsChecksAmountAndPrice()
        {
            using var play = Play.InVillage("sam");
            State(play, "sam")["items"] = new JArray(); // nothing in the bag
            play.Do("click HallUI/shop");
            play.Do("click " + Shop + "content/ShopGoodsItem(Clone)/buy");
            // Amounts above the cap are clamped as typed, so 1500 becomes 999, which is more than
            // 1000 gold buys on the first tab.
            play.Do("type " + Shop + "batchBuy/numInput 1500");
            play.Shows("numInput [input \"999\"]");
            play.Do("click " + Shop + "batchBuy/sure");
            play.Shows("note \"Not enough gold.\"");
            play.Do("click " + Shop + "batchBuy/cancel");
            play.Do("click " + Shop + "types[4]");
            play.Do("click " + Shop + "content/ShopGoodsItem(Clone)/buy");
            // delete clears the amount, and an empty amount is refused with its own note.
            play.Do("click " + Shop + "batchBuy/delete");
            play.Do("click " + Shop + "batchBuy/sure");
            play.Shows("note \"Enter an amount.\"");
            // Zanty fish costs rat coins, which this player has none of; 11 crystal shards cost 22 of the player's 20 diamonds.
            foreach (var (tab, num) in new[] { ("types[1]", 1), ("types[3]", 11) })
            {
                play.Do("click " + Shop + "batchBuy/cancel");
                play.Do("click " + Shop + tab);
                play.Do("click " + Shop + "content/ShopGoodsItem(Clone)/buy");
                play.Do("type " + Shop + "batchBuy/numInput " + num);
                play.Do("click " + Shop + "batchBuy/sure");
                play.Shows("note \"You don't have enough.\"");
            }
            // Every refusal left the account untouched: gold still at 1000 and the bag still
            // empty.
            Assert.Equal(1000, (int)State(play, "sam")["info"]["gold"]);
            Assert.Empty(State(play, "sam")["items"]);
        }

        [Fact]
        public void GiftBundleShowsItsCountdownAndQuota()
        {
            using var play = Play.InVillage("sam");
            play.Do("click HallUI/shop");
            play.Do("click " + Shop + "types[6]");
            // The bundle can be bought once. With 9 diamonds it is refused; with 20 it costs 10,
            // leaving money[1] at 10 and the quota at 0/1 with its button disabled.
            play.Shows("quotaNum \"Left: 1/1\"\n        Name \"Starter Gift\"");
            play.Shows("timeNum \"Days left: ");
            var state = State(play, "sam");
            state["info"]["diamond"] = 9;
            play.Do("click " + Shop + "content/ShopGiftItem(Clone)/buy");
            play.Shows("note \"Not enough diamonds.\"");
            state["info"]["diamond"] = 20;
            play.Do("click " + Shop + "content/ShopGiftItem(Clone)/buy");
            play.Shows("note \"Purchase successful.\"");
            play.Shows("quotaNum \"Left: 0/1\"\n        Name \"Starter Gift\"\n        moneyNum \"10\"\n        buy [button disabled]");
            play.Shows("money[1] \"10\"");
            // The bundle's contents land on the account: three normal chests and a single stack of
            // five of item 3001.
            Assert.Equal(3, (int)state["info"]["normalBox"]);
            Assert.Equal(5, (int)state["items"].Single(i => (int)i["itemId"] == 3001)["num"]);
        }

        [Fact]
        public void ServicePaidThroughSteamAddsToTheAccount()
        {
            using var play = Play.InVillage("sam");
            play.Do("click HallUI/shop");
            play.Do("click " + Shop + "types[5]");
            play.Shows("Name \"Auction Slot\"\n        moneyNum \"$ 1.99\"");
            play.Do("click " + Shop + "content/ShopServiceItem(Clone)/buy");
            // Read once and held, so the later asserts rely on the server changing this same array
            // in place. It first holds the one pending order, then is emptied when the unpaid
            // order is cancelled.
            var orders = State(play, "sam")["orders"];
            // The order id is stored as a string and parsed to the ulong Steam uses. Approving it
            // and waiting half a second completes the purchase and sets auction to 6.
            SteamTest.Authorize(ulong.Parse((string)orders.Single()["orderId"]), true);
            play.Do("wait 0.5");
            play.Shows("note \"Purchase complete.\"");
            Assert.Equal(6, (int)State(play, "sam")["info"]["auction"]);
            // Unpaid: with no one to approve it, Steam answers not authorized and the account stays as it was.
            play.Do("click " + Shop + "content/ShopServiceItem(Clone)/buy");
            Assert.Single(orders);
            play.Do("wait 2");
            play.Shows("note \"Purchase cancelled.\"");
            Assert.Equal(6, (int)State(play, "sam")["info"]["auction"]);
            Assert.Empty(orders);
        }

        [Fact]
        public void WithoutSteamNoServiceIsOrdered()
        {
            // Built with no Steam user, the player logs in by email, and the service buy then
            // records no order on that account.
            using var play = new Play();
            play.Account("ray@example.com", "secret1", "Ray");
            play.ToMainMenu();
            play.Do("click MainUI/account");
            play.Do("type AccountPanel/idL ray@example.com");
            play.Do("type AccountPanel/pswL secret1");
            play.Do("click AccountPanel/loginL");
            play.Do("click HallUI/shop");
            play.Do("click " + Shop + "types[5]");
            play.Do("click " + Shop + "content/ShopServiceItem(Clone)/buy");
            Assert.Empty(play.Server.Accounts["ray@example.com"].S["orders"]);
        }

        [Fact]
        public void MailIsListedReadAndClaimed()
        {
            using var play = Play.InVillage("mia");
            State(play, "mia")["items"] = new JArray(); // nothing in the bag
            var state = State(play, "mia");
            play.Do("click HallUI/mail");
            // The welcome mail expires in 14 days; opening it marks it read on the server and
            // turns off its point marker.
            play.Shows("title \"Welcome (Official)\"\n        day \"Days left: 14\"");
            play.Do("click " + Mail + "parent/mail(Clone)");
            play.Shows("message \"Welcome to the village, commander!\\n(Official notice)\"");
            play.Shows("AwardItem(Clone) [hover]\n          numT \"5\"\n        awardGold(Clone) \"500\"");
            Assert.True((bool)state["mails"][0]["isRead"]);
            Assert.False(play.Find(Mail + "parent/mail(Clone)").GetComponent<MailItem>().point.enabled);
            // Claimed with two clicks and another mail opened before the replies: the claimed one leaves the list.
            UnityEngine.UI.Pointer.Click(play.Find(Mail + "check/receive"));
            UnityEngine.UI.Pointer.Click(play.Find(Mail + "check/receive"));
            play.Do("click " + Mail + "parent/mail(Clone)#1");
            play.Hides("Welcome");
            Assert.Equal(2, play.Find(Mail + "parent").GetComponentsInChildren<MailItem>().Length);
            // Two mails plus three separator lines, one between them and one on each side, give
            // five children.
            Assert.Equal(5, play.Find(Mail + "parent").transform.childCount); // with a line between and around them
            play.Do("click " + Mail + "receiveAll");
            play.Do("wait 1");
            play.Hides("mail(Clone)");
            play.Do("click " + Mail + "close");
            // Gold ends at 1700, 500 of it from the welcome mail. The item list is compared in
            // order, so the claims must append in this order.
            play.Shows("gold \"1700\"");
            Assert.Equal(new[] { "3001:5", "99999:10" }, state["items"].Select(i => i["itemId"] + ":" + i["num"]));
        }

        [Fact]
        public void ClaimingAllStopsAtAFullBag()
        {
            using var play = Play.InVillage("mia");
            // With capacity 0 the claim-all stops at once, and all three mails stay both on screen
            // and in the server's list.
            State(play, "mia")["info"]["capacity"] = 0;
            play.Do("click HallUI/mail");
            play.Do("click " + Mail + "receiveAll");
            play.Shows("note \"Your bag is full.\"");
            play.Do("wait 1");
            Assert.Equal(3, play.Find(Mail + "parent").GetComponentsInChildren<MailItem>().Length);
            Assert.Equal(3, State(play, "mia")["mails"].Count());
        }

        [Fact]
        public void OpeningABoxShowsItsReward()
        {
            using var play = Play.InVillage("bo");
            State(play, "bo")["items"] = new JArray(); // nothing in the bag
            play.Do("click HallUI/box");
            // One common chest at the start. Opening it awards two of item 3002, the count falls
            // to 0, and the bag holds that single stack.
            play.Shows("boxes[0] [click hover]\n      label \"Common Chest\"\n      numT \"1\"");
            play.Do("click " + Box + "boxes[0]");
            play.Do("click " + Box + "OpenBox/openOne");
            play.Do("wait 1");
            play.Shows("AwardItem(Clone) [hover]\n        numT \"2\"");
            play.Do("click AwardUI/all/sure");
            play.Shows("label \"Common Chest\"\n      numT \"0\"");
            Assert.Equal("3002:2", State(play, "bo")["items"].Select(i => i["itemId"] + ":" + i["num"]).Single());
        }

        [Fact]
        public void OpeningBoxesChecksChoiceCountAndVip()
        {
            using var play = Play.InVillage("bo");
            State(play, "bo")["info"]["vipBox"] = 1;
            play.Do("click HallUI/box");
            play.Do("click " + Box + "OpenBox/openOne");
            play.Shows("note \"Choose a chest first.\"");
            play.Do("click " + Box + "boxes[0]");
            // With one common chest, opening five is refused. boxes[3] needs VIP, and confirming
            // the prompt swaps the chest panel for the shop without spending the VIP chest.
            play.Do("click " + Box + "OpenBox/openFive");
            play.Shows("note \"You don't have enough chests.\"");
            play.Do("click " + Box + "boxes[3]");
            play.Do("click " + Box + "OpenBox/openOne");
            play.Shows("text \"Only VIPs can open this chest. Go to the shop?\"");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Hides("boxUI");
            play.Shows("shopUI");
            Assert.Equal(1, (int)State(play, "bo")["info"]["vipBox"]);
        }

        [Fact]
        public void HoveringItemsAndLabelsShowsTheirText()
        {
            using var play = Play.InVillage("tia");
            play.Do("hover HallUI/shop");
            play.Shows("shop [button] [hover]\n    tip0 \"Shop\"\n    tip1 \"Shop\"");
            play.Do("leave HallUI/shop");
            play.Hides("tip0");
            play.Do("click HallUI/shop");
            play.Do("hover " + Shop + "content/ShopGoodsItem(Clone)/enter");
            play.Shows("MouseTipsCommon\n  Info\n    text \"<size=25><color=#FFB32BFF>Iron Ore</color></size>\\nOre\\nMax stack: 50\\n"
                + "Found in：Mine，Shop\\n<color=#9F9F9FFF>Smiths want it.</color>\"");
            play.Do("leave " + Shop + "content/ShopGoodsItem(Clone)/enter");
            Assert.False(play.Find("MouseTipsCommon").GetComponent<MouseTipsCommon>().IsShow);
            play.Do("click " + Shop + "close");
            play.Do("click HallUI/box");
            play.Do("hover " + Box + "boxes[0]");
            play.Shows("MouseTipsName \"Common Chest\"\n  Text \"Common Chest\"");
        }

        [Fact]
        public void TermPanelShowsOnlyTheTermsOfTheCurrentTip()
        {
            using var play = Play.InVillage("tia");
            // The event is only queued, so a short wait lets it be delivered before the panel is
            // checked; terms 901 and 902 show as Bleed and Burn.
            EventManager.Instance.QueueEvent(new MouseTipsEvent(1, true, "Blade", new List<int> { 901, 902 }));
            play.Do("wait 0.1");
            play.Shows("term[0]\n      text \"<size=20><color=#FF6529FF>Bleed</color></size>：<color=#2BA7FFFF>Loses HP at the end of each turn.</color>\"\n    term[1]\n      text \"<size=20><color=#FF6529FF>Burn");
            // A new tip replaces the whole term list: 901 keeps Bleed while Burn goes, and a tip
            // with no term list clears Bleed as well.
            EventManager.Instance.QueueEvent(new MouseTipsEvent(1, true, "Axe", new List<int> { 901, 999 }));
            play.Do("wait 0.1");
            play.Shows("Bleed");
            play.Hides("Burn");
            EventManager.Instance.QueueEvent(new MouseTipsEvent(1, true, "Cap"));
            play.Do("wait 0.1");
            play.Hides("Bleed");
        }
    }
}
