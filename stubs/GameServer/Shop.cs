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
                // The buy panel shows a shortage of diamonds as one of coins.
                var lack = Pay(p, (int)row["currency"], (int)row["price"] * num);
                if (lack != null) return new Reply(lack.code == Codes.lack_of_gold ? lack.code : Codes.lack_of_num);
                Give(p, Cost((int)row["itemId"], num), 5);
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
                Boxes(p, row["content"]);
                Give(p, (JArray)row["content"]["items"], 5);
                return null;
            });
            // Steam asks the player to pay; its answer comes back through /steam/finalizeTxn.
            Route("/mall/buyService", (p, b) =>
            {
                var row = Row("mall", (int)b["id"]);
                if (row == null || (int)row["tag"] != 6) return new Reply(Codes.id_not_exist);
                ((JArray)p.S["orders"]).Add(new JObject { ["orderId"] = random.Next(1, int.MaxValue).ToString(), ["id"] = row["id"], ["steamId"] = b["steamId"] });
                return null;
            });
            // Steam's side: the open orders of a Steam user, which the Steam stand-in in the game asks its user about.
            Route("/steam/pendingTxn", (p, b) => Accounts.Values.SelectMany(a => a.S["orders"]).Where(o => (string)o["steamId"] == (string)b["steamId"]).Select(o => o["orderId"]).ToList(), true);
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
                foreach (var m in p.S["mails"].Where(m => m["createdAt"].Type == JTokenType.Null)) m["createdAt"] = DateTime.UtcNow.AddMinutes(-1); // sent a minute ago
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

        // Adds the boxes of a reward ({normalBox, middleBox, seniorBox, vipBox}, each optional) to the player's.
        void Boxes(Player p, JToken box)
        {
            foreach (var k in boxKeys) p.S["info"][k] = (int)p.S["info"][k] + ((int?)(box as JObject)?[k] ?? 0);
        }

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
            return Pay(p, 0, Cost(currency == 3 ? heroTicket : ratCoin, price));
        }

        // Goods go to the bag, or by mail when it is full; access tells where from (1 a stage, 2-4 the farm, mine,
        // fishing, 5 the shop, 6 the lab, 7 a mission).
        void Give(Player p, JArray items, int access)
        {
            if (Put(p, items)) return;
            var mails = (JArray)p.S["mails"];
            mails.Add(new JObject
            {
                ["id"] = mails.Select(m => (int)m["id"]).DefaultIfEmpty(0).Max() + 1, ["type"] = 4, ["isRead"] = false, ["gold"] = 0,
                ["createdAt"] = DateTime.UtcNow, ["content"] = new JObject { ["access"] = access },
                ["mailItems"] = new JArray(items.Select(i => new JObject { ["itemId"] = i["id"], ["num"] = i["num"] })),
            });
        }
    }
}
