// Items of the server stand-in: the player's items with their slots and stacks (bag, special list, depot pages),
// the auction house's listings of all players, the lab's recipes (data/recipes.json).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        // Bag slots each bag level adds; auction listings a page; the auction house's fee and deposit on the price.
        const int SlotsPerLevel = 8, AuctionPage = 8;
        const float ChargeRatio = 0.1f, DepositRatio = 0.05f;

        /// <summary>True closes the auction house.</summary>
        public bool AuctionLock;
        // The listings of all players: {id, itemId, num, val (unit price), seller (login), deposit}.
        readonly JArray auctions = new JArray();
        int lastAuction;

        // The player's items: {id, itemId, num, pos, status} (status: 1 bag, 2 store, 3 special, 4 senior store).
        JArray Held(Player p) => (JArray)p.S["items"];

        // Slots of a place: the bag's capacity, 64 a depot page.
        int Slots(Player p, int status)
        {
            var info = p.S["info"];
            return status == 1 ? (int)info["capacity"] : status == 2 ? 64 * (int)info["store"] : status == 4 ? 64 * (int)info["seniorStore"] : int.MaxValue;
        }

        JToken At(Player p, int status, int pos) => Held(p).FirstOrDefault(i => (int)i["status"] == status && (int)i["pos"] == pos);

        JToken NewItem(Player p, int itemId, int status, int pos)
        {
            var item = JObject.FromObject(new { id = Held(p).Select(i => (int)i["id"]).DefaultIfEmpty(0).Max() + 1, itemId, num = 0, pos, status });
            Held(p).Add(item);
            return item;
        }

        // The stacks of an item the player can use: in the bag and among the special items (the depot's stay there).
        IEnumerable<JToken> Usable(Player p, int itemId) => Held(p).Where(i => (int)i["itemId"] == itemId && ((int)i["status"] == 1 || (int)i["status"] == 3)).ToList();

        int Have(Player p, int itemId) => Usable(p, itemId).Sum(i => (int)i["num"]);

        // Takes num of an item out of the usable stacks.
        void Take(Player p, int itemId, int num)
        {
            foreach (var i in Usable(p, itemId))
            {
                int take = Math.Min(num, (int)i["num"]);
                i["num"] = (int)i["num"] - take;
                num -= take;
                if ((int)i["num"] == 0) i.Remove();
            }
        }

        // Puts items ({id, num}) into the bag, all or none: onto stacks of the same item up to its stack size, then into
        // free slots below the capacity. Special items (category 7) keep one stack of their own, without a slot limit.
        bool Put(Player p, JArray items)
        {
            var kept = Held(p).DeepClone();
            foreach (var i in items)
            {
                int itemId = (int)i["id"], num = (int)i["num"];
                bool special = (int)Row("items", itemId)["category"] == 7;
                int status = special ? 3 : 1, lay = special ? int.MaxValue : (int)Row("items", itemId)["layNum"];
                foreach (var s in Usable(p, itemId).Where(s => (int)s["status"] == status))
                {
                    int add = Math.Min(num, lay - (int)s["num"]);
                    s["num"] = (int)s["num"] + add;
                    num -= add;
                }
                for (int pos = 0; num > 0 && pos < Slots(p, status); pos++)
                {
                    if (At(p, status, pos) != null) continue;
                    int add = Math.Min(num, lay);
                    NewItem(p, itemId, status, pos)["num"] = add;
                    num -= add;
                }
                if (num > 0)
                {
                    p.S["items"] = kept;
                    return false;
                }
            }
            return true;
        }

        // A mail of the auction house to a player (the goods or the gold are attached).
        void Mail(Player p, int type, JToken listing, int gold = 0, int charge = 0)
        {
            var mails = (JArray)p.S["mails"];
            mails.Add(JObject.FromObject(new
            {
                id = mails.Select(m => (int)m["id"]).DefaultIfEmpty(0).Max() + 1, type, isRead = false, gold, createdAt = DateTime.UtcNow,
                content = new { itemId = (int)listing["itemId"], num = (int)listing["num"], price = (int)listing["val"] * (int)listing["num"], charge, deposit = (int)listing["deposit"] },
                mailItems = gold > 0 ? new object[0] : new[] { new { itemId = (int)listing["itemId"], num = (int)listing["num"] } }
            }));
        }

        void Items()
        {
            Route("/item/query", (p, b) => new JArray(Held(p).Where(i => (int)i["status"] == (int)b["status"])));
            Route("/item/sum", (p, b) => Have(p, (int)b["id"]));
            Route("/item/move", (p, b) =>
            {
                var item = Held(p).FirstOrDefault(i => (int)i["id"] == (int)b["id"]);
                int pos = (int)b["pos"], num = (int)b["num"], status = (int)b["status"];
                if (item == null) return new Reply(Codes.id_not_exist);
                if (num < 1 || num > (int)item["num"] || pos < 0 || pos >= Slots(p, status)) return new Reply(Codes.param_error);
                var there = At(p, status, pos);
                if (there == item) return null;
                if (there != null && (int)there["itemId"] != (int)item["itemId"]) return new Reply(Codes.item_exist);
                if (there != null && (int)there["num"] + num > (int)Row("items", (int)item["itemId"])["layNum"]) return new Reply(Codes.num_overflow);
                if (there == null && num == (int)item["num"])
                {
                    item["pos"] = pos;
                    item["status"] = status;
                    return null;
                }
                there = there ?? NewItem(p, (int)item["itemId"], status, pos);
                there["num"] = (int)there["num"] + num;
                item["num"] = (int)item["num"] - num;
                if ((int)item["num"] == 0) item.Remove();
                return null;
            });
            Route("/item/orderBag", (p, b) =>
            {
                // Stacks of an item are filled up in turn, then the bag is laid out from slot 0 by item id.
                var kept = new List<JToken>();
                foreach (var i in Held(p).Where(i => (int)i["status"] == 1).OrderBy(i => (int)i["itemId"]).ThenByDescending(i => (int)i["num"]).ToList())
                {
                    foreach (var k in kept.Where(k => (int)k["itemId"] == (int)i["itemId"]))
                    {
                        int move = Math.Min((int)i["num"], (int)Row("items", (int)k["itemId"])["layNum"] - (int)k["num"]);
                        k["num"] = (int)k["num"] + move;
                        i["num"] = (int)i["num"] - move;
                    }
                    if ((int)i["num"] > 0) kept.Add(i);
                    else i.Remove();
                }
                for (int i = 0; i < kept.Count; i++) kept[i]["pos"] = i;
                return kept;
            });
            Route("/item/upBag", (p, b) =>
            {
                // The prices the level-up panel shows: 2000 for a new bag, then 500 doubling per level, 8000 at most.
                var info = p.S["info"];
                string bag = "bag" + (int)b["id"];
                int level = (int)info[bag];
                if (level >= 7) return new Reply(Codes.top_of_level);
                int price = level == 0 ? 2000 : Math.Min(8000, 500 << (level - 1));
                if ((int)info["gold"] < price) return new Reply(Codes.lack_of_gold);
                info["gold"] = (int)info["gold"] - price;
                info[bag] = level + 1;
                info["capacity"] = (int)info["capacity"] + SlotsPerLevel;
                return null;
            });
            Route("/item/queryRecipe", (p, b) => p.S["recipes"].Select(id => new { itemId = (int)id, name = (string)Row("items", (int)id)["name"] }));
            Route("/item/getRecipe", (p, b) => Table("recipes").First(r => (int)r["itemId"] == (int)b["id"])["items"]
                .Select(n => new { id = (int)n["id"], num = (int)n["num"], have = Have(p, (int)n["id"]) }));
            Route("/item/compose", (p, b) =>
            {
                // One of a known recipe's item, from the bag's materials into the bag.
                var recipe = Table("recipes").First(r => (int)r["itemId"] == (int)b["id"] && p.S["recipes"].Any(id => (int)id == (int)b["id"]));
                if (recipe["items"].Any(n => Have(p, (int)n["id"]) < (int)n["num"])) return new Reply(Codes.lack_of_num);
                if (!Put(p, Cost((int)recipe["itemId"], 1))) return new Reply(Codes.full_of_bag);
                foreach (var n in recipe["items"]) Take(p, (int)n["id"], (int)n["num"]);
                return null;
            });
            Route("/item/recipe", (p, b) =>
            {
                // Studying the exact materials of an unknown recipe teaches it and uses them up.
                var given = b["items"].GroupBy(i => (int)i).ToDictionary(g => g.Key, g => g.Count());
                var recipe = Table("recipes").FirstOrDefault(r => r["items"].Count() == given.Count && r["items"].All(n => given.GetValueOrDefault((int)n["id"]) == (int)n["num"])
                    && !p.S["recipes"].Any(id => (int)id == (int)r["itemId"]));
                if (recipe == null) return new Reply(Codes.recipe_erro);
                if (given.Any(g => Have(p, g.Key) < g.Value)) return new Reply(Codes.lack_of_num);
                foreach (var g in given) Take(p, g.Key, g.Value);
                ((JArray)p.S["recipes"]).Add((int)recipe["itemId"]);
                return null;
            });
            Route("/auction/getLock", (p, b) => AuctionLock);
            Route("/auction/getInfo", (p, b) => new { guideGold = (int)Row("items", (int)b["id"])["price"], chargeRatio = ChargeRatio, depositRatio = DepositRatio });
            Route("/auction/query", (p, b) =>
            {
                // 0 (or "") leaves a filter out.
                int category = (int)b["category"], minNum = (int)b["minNum"], maxNum = (int)b["maxNum"], minVal = (int)b["minVal"], maxVal = (int)b["maxVal"];
                var found = auctions.Where(a => (category == 0 || (int)Row("items", (int)a["itemId"])["category"] == category)
                    && ((string)Row("items", (int)a["itemId"])["name"]).Contains((string)b["name"] ?? "", StringComparison.OrdinalIgnoreCase)
                    && (int)a["num"] >= minNum && (maxNum == 0 || (int)a["num"] <= maxNum) && (int)a["val"] >= minVal && (maxVal == 0 || (int)a["val"] <= maxVal)).ToList();
                return new { data = found.Skip(((int)b["page"] - 1) * AuctionPage).Take(AuctionPage), totalPage = (found.Count + AuctionPage - 1) / AuctionPage };
            });
            Route("/auction/queryOn", (p, b) => auctions.Where(a => (string)a["seller"] == p.Login));
            Route("/auction/on", (p, b) =>
            {
                // The whole stack goes up for sale; the deposit comes back when it sells.
                var info = p.S["info"];
                var item = Held(p).FirstOrDefault(i => (int)i["id"] == (int)b["id"] && (int)i["status"] == 1);
                if (AuctionLock) return new Reply(Codes.auction_closed);
                if (item == null) return new Reply(Codes.id_not_exist);
                if (auctions.Count(a => (string)a["seller"] == p.Login) >= (int)info["auction"]) return new Reply(Codes.lack_of_auction);
                int deposit = (int)Math.Ceiling(DepositRatio * (int)b["price"] * (int)item["num"]);
                if ((int)info["gold"] < deposit) return new Reply(Codes.lack_of_gold);
                info["gold"] = (int)info["gold"] - deposit;
                item.Remove();
                auctions.Add(JObject.FromObject(new { id = ++lastAuction, itemId = (int)item["itemId"], num = (int)item["num"], val = (int)b["price"], seller = p.Login, deposit }));
                return null;
            });
            Route("/auction/off", (p, b) =>
            {
                // The goods come back by mail; the deposit is kept.
                var listing = auctions.FirstOrDefault(a => (int)a["id"] == (int)b["id"] && (string)a["seller"] == p.Login);
                if (AuctionLock) return new Reply(Codes.auction_closed);
                if (listing == null) return new Reply(Codes.id_not_exist);
                listing.Remove();
                Mail(p, 3, listing);
                return null;
            });
            Route("/auction/purchase", (p, b) =>
            {
                var listing = auctions.FirstOrDefault(a => (int)a["id"] == (int)b["id"]);
                if (AuctionLock) return new Reply(Codes.auction_closed);
                if (listing == null) return new Reply(Codes.id_not_exist);
                if ((string)listing["seller"] == p.Login) return new Reply(Codes.auction_not_self);
                int price = (int)listing["val"] * (int)listing["num"], charge = (int)Math.Ceiling(ChargeRatio * price);
                if ((int)p.S["info"]["gold"] < price) return new Reply(Codes.lack_of_gold);
                p.S["info"]["gold"] = (int)p.S["info"]["gold"] - price;
                listing.Remove();
                Mail(p, 2, listing);
                Mail(Accounts[(string)listing["seller"]], 1, listing, price - charge + (int)listing["deposit"], charge);
                return null;
            });
        }
    }
}
