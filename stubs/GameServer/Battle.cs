// The battle endpoints of the server stand-in: the player's heroes and equipment pages, the start of a checkpoint
// battle (a key the result must bring back) and a won checkpoint with its reward.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        void Battle()
        {
            Route("/hero/query", (p, b) => p.S["heroes"]);
            Route("/equipment/queryPage", (p, b) => p.S["equipPages"]);
            // Deploying a hero on the prepare screen keeps nothing: its status is whether the tavern hires it out.
            Route("/hero/show", (p, b) => p.S["heroes"].Any(h => (int)h["heroId"] == (int?)b["id"]) ? null : new Reply(Codes.id_not_exist));
            Route("/checkpoint/startCombat", (p, b) =>
            {
                int id = (int?)b["id"] ?? 0;
                if (!Table("checkpoints").Any(c => (int)c["id"] == id)) return new Reply(Codes.id_not_exist);
                var unpaid = PayChest(p, (int?)b["type"] ?? 0);
                if (unpaid != null) return unpaid;
                p.S["combat"] = new JObject { ["id"] = id, ["key"] = Guid.NewGuid().ToString() };
                return p.S["combat"]["key"];
            });
            Route("/checkpoint/success", (p, b) =>
            {
                var combat = p.S["combat"];
                if (combat == null || (int)combat["id"] != (int?)b["id"] || (string)combat["key"] != (string)b["key"]) return new Reply(Codes.param_error);
                p.S.Remove("combat");
                var checkpoint = Row("checkpoints", (int)b["id"]);
                int gold = (int?)checkpoint["gold"] ?? 0;
                p.S["info"]["gold"] = (int)p.S["info"]["gold"] + gold;
                // The boxes opened and the drops of the foes beaten (data/drops.json: type 1 monster, 2 organ, 3 boss).
                Boxes(p, b["box"]);
                var items = new JArray((b["drops"] as JArray ?? new JArray()).Select(d => Table("drops").FirstOrDefault(r => (int)r["type"] == (int)d["type"] && (int)r["id"] == (int)d["id"]))
                    .Where(r => r != null).GroupBy(r => (int)r["itemId"]).Select(g => new JObject { ["id"] = g.Key, ["num"] = g.Sum(r => (int)r["num"]) }));
                Give(p, items, 1);
                if ((int)checkpoint["type"] == 4) p.S["bossDay"] = DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd");
                var cleared = (JArray)p.S["checkpoints"];
                if (!cleared.Any(c => (int)c == (int)b["id"])) cleared.Add((int)b["id"]);
                return new { gold, items, box = b["box"] };
            });
        }
    }
}
