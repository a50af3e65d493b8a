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
            Route("/hero/show", (p, b) =>
            {
                var hero = p.S["heroes"].FirstOrDefault(h => (int)h["heroId"] == (int?)b["id"]);
                if (hero == null) return new Reply(Codes.id_not_exist);
                hero["status"] = (bool)b["show"] ? 1 : 0;
                return null;
            });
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
                int gold = (int?)Table("checkpoints").First(c => (int)c["id"] == (int)b["id"])["gold"] ?? 0;
                p.S["info"]["gold"] = (int)p.S["info"]["gold"] + gold;
                var cleared = (JArray)p.S["checkpoints"];
                if (!cleared.Any(c => (int)c == (int)b["id"])) cleared.Add((int)b["id"]);
                return new { gold, items = new JArray(), box = b["box"] };
            });
        }
    }
}
