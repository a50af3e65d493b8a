// Items of the server stand-in: the player's items with their slots and stacks (bag, special list, depot pages).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        // Bag slots each bag level adds.
        const int SlotsPerLevel = 8;

        // The player's items: {id, itemId, num, pos, status} (status: 1 bag, 2 store, 3 special, 4 senior store).
        JArray Held(Player p) => (JArray)p.S["items"];

        JToken ItemRow(int itemId) => Table("items").First(i => (int)i["id"] == itemId);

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

        void Items()
        {
            Route("/item/query", (p, b) => new JArray(Held(p).Where(i => (int)i["status"] == (int)b["status"])));
            Route("/item/sum", (p, b) => Held(p).Where(i => (int)i["itemId"] == (int)b["id"]).Sum(i => (int)i["num"]));
            Route("/item/move", (p, b) =>
            {
                var item = Held(p).FirstOrDefault(i => (int)i["id"] == (int)b["id"]);
                int pos = (int)b["pos"], num = (int)b["num"], status = (int)b["status"];
                if (item == null) return new Reply(Codes.id_not_exist);
                if (num < 1 || num > (int)item["num"] || pos < 0 || pos >= Slots(p, status)) return new Reply(Codes.param_error);
                var there = At(p, status, pos);
                if (there == item) return null;
                if (there != null && (int)there["itemId"] != (int)item["itemId"]) return new Reply(Codes.item_exist);
                if (there != null && (int)there["num"] + num > (int)ItemRow((int)item["itemId"])["layNum"]) return new Reply(Codes.num_overflow);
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
                        int move = Math.Min((int)i["num"], (int)ItemRow((int)k["itemId"])["layNum"] - (int)k["num"]);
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
        }
    }
}
