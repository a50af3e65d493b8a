// Shop, mail and loot box endpoints of the server stand-in: mall rows in data/mall.json, box contents in data/boxes.json.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        static readonly string[] boxKeys = { "normalBox", "middleBox", "seniorBox", "vipBox" };

        void Shop()
        {
            Route("/mall/query", (p, b) => new JArray(Table("mall").Where(r => (int)r["tag"] == (int)b["tag"]).Select(r =>
            {
                var row = (JObject)r.DeepClone();
                row["hasBuy"] = p.S["gifts"][(string)r["id"]] ?? 0;
                return row;
            })));
            Route("/mall/buyItem", (p, b) =>
            {
                var row = Row("mall", (int)b["id"]);
                int num = (int)b["num"];
                if (row == null || (int)row["tag"] > 5 || num <= 0) return new Reply(Codes.id_not_exist);
                var lack = Pay(p, (int)row["currency"], (int)row["price"] * num);
                if (lack != null) return lack;
                Give(p, new JArray(new JObject { ["id"] = row["itemId"], ["num"] = num }));
                return null;
            });
            Route("/mall/buyGift", (p, b) =>
            {
                var row = Row("mall", (int)b["id"]);
                if (row == null || (int)row["tag"] != 7
                    || (DateTime)row["startDate"] > DateTime.MinValue && (DateTime)row["startDate"] + TimeSpan.FromDays((int)row["duration"]) < DateTime.UtcNow)
                    return new Reply(Codes.id_not_exist);
                var id = (string)row["id"];
                int bought = (int?)p.S["gifts"][id] ?? 0;
                if ((int)row["restrict"] > 0 && bought >= (int)row["restrict"]) return new Reply(Codes.lack_of_num);
                var lack = Pay(p, 2, (int)row["price"]);
                if (lack != null) return lack;
                p.S["gifts"][id] = bought + 1;
                foreach (var k in boxKeys.Take(3)) p.S["info"][k] = (int)p.S["info"][k] + (int)row["content"][k];
                Give(p, (JArray)row["content"]["items"]);
                return null;
            });
            // Steam asks the player to pay; its answer comes back through /steam/finalizeTxn.
            Route("/mall/buyService", (p, b) =>
            {
                var row = Row("mall", (int)b["id"]);
                if (row == null || (int)row["tag"] != 6) return new Reply(Codes.id_not_exist);
                ((JArray)p.S["orders"]).Add(new JObject { ["orderId"] = random.Next(1, int.MaxValue).ToString(), ["id"] = row["id"] });
                return null;
            });
            Route("/steam/finalizeTxn", (p, b) =>
            {
                var order = p.S["orders"].FirstOrDefault(o => (string)o["orderId"] == (string)b["orderId"]);
                if (order == null) return new Reply(Codes.id_not_exist);
                order.Remove();
                if ((int)b["authorized"] == 1)
                    foreach (var f in (JObject)Row("mall", (int)order["id"])["info"]) p.S["info"][f.Key] = (int)p.S["info"][f.Key] + (int)f.Value;
                return null;
            });
            Route("/item/openBox", (p, b) =>
            {
                int num = (int)b["num"], type = (int)b["type"];
                if (type < 1 || type > 4 || num <= 0 || (int)p.S["info"][boxKeys[type - 1]] < num) return new Reply(Codes.lack_of_num);
                var items = new JArray(Table("boxes")[type - 1]["items"].Select(i => new JObject { ["id"] = i["id"], ["num"] = (int)i["num"] * num }));
                if (!Put(p, items)) return new Reply(Codes.full_of_bag);
                p.S["info"][boxKeys[type - 1]] = (int)p.S["info"][boxKeys[type - 1]] - num;
                return new { items };
            });
            Route("/mail/query", (p, b) =>
            {
                foreach (var m in p.S["mails"].Where(m => m["createdAt"].Type == JTokenType.Null)) m["createdAt"] = DateTime.UtcNow;
                return p.S["mails"];
            });
            Route("/mail/setRead", (p, b) =>
            {
                var mail = Mail(p, (int)b["id"]);
                if (mail == null) return new Reply(Codes.id_not_exist);
                mail["isRead"] = true;
                return null;
            });
            Route("/mail/extract", (p, b) =>
            {
                var mail = Mail(p, (int)b["id"]);
                if (mail == null) return new Reply(Codes.id_not_exist);
                if (!Put(p, new JArray(mail["mailItems"].Select(i => new JObject { ["id"] = i["itemId"], ["num"] = i["num"] }))))
                    return new Reply(Codes.full_of_bag);
                p.S["info"]["gold"] = (int)p.S["info"]["gold"] + (int)mail["gold"];
                mail.Remove();
                return null;
            });
        }

        JToken Mail(Player p, int id) { return p.S["mails"].FirstOrDefault(m => (int)m["id"] == id); }

        // Takes a price in a currency (1 gold, 2 diamond, 3 hero coin, 4 rat coin); the coins are items.
        Reply Pay(Player p, int currency, int price)
        {
            if (currency <= 2)
            {
                var key = currency == 1 ? "gold" : "diamond";
                if ((int)p.S["info"][key] < price) return new Reply(currency == 1 ? Codes.lack_of_gold : Codes.lack_of_diamond);
                p.S["info"][key] = (int)p.S["info"][key] - price;
                return null;
            }
            var stacks = p.S["items"].Where(i => (int)i["itemId"] == (currency == 3 ? 99999 : 99991)).ToList();
            if (stacks.Sum(i => (int)i["num"]) < price) return new Reply(Codes.lack_of_num);
            foreach (var s in stacks)
            {
                int take = Math.Min(price, (int)s["num"]);
                s["num"] = (int)s["num"] - take;
                price -= take;
                if ((int)s["num"] == 0) s.Remove();
            }
            return null;
        }

        // Bought goods go to the bag, or by mail when it is full (access 5: the shop).
        void Give(Player p, JArray items)
        {
            if (Put(p, items)) return;
            var mails = (JArray)p.S["mails"];
            mails.Add(new JObject
            {
                ["id"] = mails.Select(m => (int)m["id"]).DefaultIfEmpty(0).Max() + 1, ["type"] = 4, ["isRead"] = false, ["gold"] = 0,
                ["createdAt"] = DateTime.UtcNow, ["content"] = new JObject { ["access"] = 5 },
                ["mailItems"] = new JArray(items.Select(i => new JObject { ["itemId"] = i["id"], ["num"] = i["num"] })),
            });
        }

        // Puts items ({id, num}) into the bag, all or none: onto stacks of the same item up to its stack size, then into
        // free slots below the capacity. Special items (category 7) keep one stack of their own, without a slot limit.
        bool Put(Player p, JArray items)
        {
            var kept = p.S["items"].DeepClone();
            var have = (JArray)p.S["items"];
            foreach (var i in items)
            {
                int itemId = (int)i["id"], num = (int)i["num"];
                bool special = (int)Row("items", itemId)["category"] == 7;
                int status = special ? 3 : 1, lay = special ? int.MaxValue : (int)Row("items", itemId)["layNum"];
                foreach (var s in have.Where(s => (int)s["itemId"] == itemId && (int)s["status"] == status))
                {
                    int add = Math.Min(num, lay - (int)s["num"]);
                    s["num"] = (int)s["num"] + add;
                    num -= add;
                }
                for (int pos = 0; num > 0 && (special || pos < (int)p.S["info"]["capacity"]); pos++)
                {
                    if (have.Any(s => (int)s["status"] == status && (int)s["pos"] == pos)) continue;
                    int add = Math.Min(num, lay);
                    have.Add(new JObject
                    {
                        ["id"] = have.Select(s => (int)s["id"]).DefaultIfEmpty(0).Max() + 1, ["itemId"] = itemId, ["num"] = add, ["pos"] = pos, ["status"] = status,
                    });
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
    }
}
