// Endpoints of the village market: tavern sign-in and hiring, workshops (crafting), facility levels and the rat
// union's gathering sites, applied to the player's gold, items, heroes, equipment, facilities and rats.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        // FacilityType numbers (View/FacilityType.cs) and the facility each EquipType is crafted in.
        static readonly string[] facilities = { null, "smithy", "leather", "jewel", "gold", "pub", "research", "mine", "farm", "fish" };
        static readonly string[] equipFacility = { null, "smithy", "leather", "jewel", "gold" };
        static readonly string[] sites = { "farm", "mine", "fish" };
        // Hours of the gathering time codes 1-3, and the item category (View/Category.cs) each site gathers.
        static readonly int[] collectHours = { 0, 1, 3, 6 };
        static readonly int[] siteCategory = { 1, 2, 4 };
        const int signGold = 100, heroTicket = 99999, ratCoin = 99991;

        void Market()
        {
            Route("/user/sign", (p, b) =>
            {
                var today = DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd");
                if ((string)p.S["signDay"] == today) return new Reply(Codes.sign_duplicate);
                var refused = Pay(p, signGold, null);
                if (refused != null) return refused;
                p.S["signDay"] = today;
                Put(p, Cost(heroTicket, 1));
                return new { id = heroTicket, num = 1 };
            });
            Route("/hero/hire", (p, b) =>
            {
                int id = (int)b["id"];
                var hero = p.S["heroes"].FirstOrDefault(h => (int)h["heroId"] == id && (int)h["status"] == 1);
                if (hero == null) return new Reply(Codes.id_not_exist);
                var refused = Pay(p, 0, Cost(heroTicket, (int)Row("heroes", id)["ticket"]));
                if (refused == null) hero["status"] = 2;
                return refused;
            });
            Route("/equipment/query", (p, b) => p.S["equips"]);
            Route("/equipment/queryCompose", (p, b) =>
            {
                var row = Row("composes", (int)b["id"]);
                return new { gold = row["gold"], items = Needs(p, row["items"]) };
            });
            Route("/equipment/compose", (p, b) =>
            {
                int id = (int)b["id"];
                var row = Row("composes", id);
                var owned = p.S["equips"].Select(e => (int)e["equipId"]).ToList();
                if (Table("equipRelations").Any(r => (int)r["equipId"] == id && !owned.Contains((int)r["parentEquipId"])))
                    return new Reply(Codes.last_not_compose);
                if (Level(p, equipFacility[(int)Row("equipments", id)["type"]]) < (int)row["level"]) return new Reply(Codes.lack_of_level);
                var refused = Pay(p, (int)row["gold"], row["items"]);
                if (refused == null) ((JArray)p.S["equips"]).Add(new JObject { ["id"] = owned.Count + 1, ["equipId"] = id });
                return refused;
            });
            Route("/facility/query", (p, b) => p.S["facility"]);
            Route("/facility/queryLevelUp", (p, b) =>
            {
                var row = LevelRow(p, b);
                if (row == null) return new Reply(Codes.top_of_level);
                return new { gold = row["gold"], items = Needs(p, row["items"]) };
            });
            Route("/facility/levelUp", (p, b) =>
            {
                var row = LevelRow(p, b);
                if (row == null) return new Reply(Codes.top_of_level);
                var refused = Pay(p, (int)row["gold"], row["items"]);
                if (refused == null) p.S["facility"][(string)row["type"]] = (int)row["level"] + 1;
                return refused;
            });
            Route("/facility/queryRatUnion", (p, b) => RatUnion(p));
            Route("/facility/startCollect", (p, b) =>
            {
                var name = facilities[(int)b["type"]];
                var site = p.S["rats"][name];
                int num = (int)b["num"], hours = collectHours[(int)b["timeCode"]];
                if (site["end"].Type != JTokenType.Null) return new Reply(Codes.facility_work);
                if (num <= 0 || num > (int)RatUnion(p)["leftNum"]) return new Reply(Codes.lack_of_rat);
                var refused = Pay(p, 20 * Level(p, name) * hours * num, null);
                if (refused != null) return refused;
                site["num"] = num;
                site["hours"] = hours;
                site["end"] = DateTime.UtcNow.AddHours(hours);
                return null;
            });
            Route("/facility/endCollect", (p, b) =>
            {
                var name = facilities[(int)b["type"]];
                var site = p.S["rats"][name];
                if (site["end"].Type == JTokenType.Null) return new Reply(Codes.collect_fail);
                // Stopped early, the rats bring nothing back.
                bool done = (DateTime)site["end"] <= DateTime.UtcNow;
                int id = (int)Table("items").First(i => (int)i["category"] == siteCategory[Array.IndexOf(sites, name)])["id"];
                var items = Cost(id, (int)site["num"] * (int)site["hours"] * Level(p, name));
                site["num"] = 0;
                site["end"] = null;
                if (!done) return null;
                Give(p, items, Array.IndexOf(sites, name) + 2);
                return items;
            });
            Route("/facility/feed", (p, b) =>
            {
                // Food (a consume item) fed to a gathering site's rat takes half an hour off its time.
                var stack = p.S["items"].FirstOrDefault(i => (int)i["id"] == (int)b["id"]);
                var site = p.S["rats"][facilities[(int)b["type"]]];
                if (stack == null || (int)Row("items", (int)stack["itemId"])["category"] != 3 || site["end"].Type == JTokenType.Null)
                    return new Reply(Codes.feed_item_error);
                stack["num"] = (int)stack["num"] - 1;
                if ((int)stack["num"] == 0) stack.Remove();
                site["end"] = (DateTime)site["end"] - TimeSpan.FromMinutes(30);
                return null;
            });
            Route("/facility/buyRat", (p, b) =>
            {
                int total = (int)p.S["rats"]["totalNum"];
                if (total >= 20) return new Reply(Codes.top_of_level);
                var refused = Pay(p, 0, Cost(ratCoin, 5 * total - 20));
                if (refused == null) p.S["rats"]["totalNum"] = total + 1;
                return refused;
            });
        }


        int Level(Player p, string facility) => (int?)p.S["facility"][facility] ?? 0;

        // The cost of the facility's next level, null at the top.
        JToken LevelRow(Player p, JObject b)
        {
            var name = facilities[(int)b["type"]];
            return Table("facilityLevels").FirstOrDefault(r => (string)r["type"] == name && (int)r["level"] == Level(p, name));
        }

        JObject RatUnion(Player p)
        {
            var rats = p.S["rats"];
            var union = new JObject { ["totalNum"] = rats["totalNum"], ["leftNum"] = (int)rats["totalNum"] - sites.Sum(s => (int)rats[s]["num"]) };
            foreach (var s in sites)
            {
                var end = (DateTime?)rats[s]["end"];
                union[s] = new JObject { ["level"] = Level(p, s), ["num"] = rats[s]["num"], ["status"] = end == null ? 1 : 2,
                    ["leftTime"] = end == null ? 0 : (int)(end.Value - DateTime.UtcNow).TotalSeconds };
            }
            return union;
        }

        static JArray Cost(int itemId, int num) => new JArray(new JObject { ["id"] = itemId, ["num"] = num });

        // Rows {id, num} of a cost with the number the player has.
        object Needs(Player p, JToken items) => items.Select(i => new { id = i["id"], num = i["num"], have = Have(p, (int)i["id"]) });

        // Takes gold and items (rows {id, num}) when the player has them all; else the refusal.
        Reply Pay(Player p, int gold, JToken items)
        {
            var needs = items ?? new JArray();
            if ((int)p.S["info"]["gold"] < gold) return new Reply(Codes.lack_of_gold);
            if (needs.Any(i => Have(p, (int)i["id"]) < (int)i["num"])) return new Reply(Codes.lack_of_num);
            p.S["info"]["gold"] = (int)p.S["info"]["gold"] - gold;
            foreach (var i in needs) Take(p, (int)i["id"], (int)i["num"]);
            return null;
        }
    }
}
