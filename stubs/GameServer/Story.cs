// The story endpoints of the server stand-in: the player's open plots ("plots": plot id -> status, 2 = accepted)
// are rows of data/plots.json; "then" (server only) names the plots a finished one opens.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        const int cp_not_succeed = 20601;

        void Story()
        {
            Route("/plot/query", (p, b) => Plots(p).Properties().Select(x => PlotOf(p, int.Parse(x.Name))).ToList());
            Route("/plot/accept", (p, b) =>
            {
                var id = (string)b["id"];
                if (Plots(p)[id] == null) return new Reply(Codes.id_not_exist);
                Plots(p)[id] = 2;
                return null;
            });
            // Ends a plot: a task takes its items (the checkpoint must be cleared), a choice (nextId) answers
            // with the chosen follow-up plot, anything else gives the reward and opens the next plots.
            Route("/plot/success", (p, b) =>
            {
                int id = (int)b["id"], nextId = (int?)b["nextId"] ?? 0;
                if (Plots(p)[id.ToString()] == null) return new Reply(Codes.id_not_exist);
                var plot = Row("plots", id);
                var content = plot["content"];
                var task = content["task"];
                if (task != null)
                {
                    var items = task["items"] ?? new JArray();
                    if (items.Any(i => Have(p, (int)i["id"]) < (int)i["num"])) return new Reply(Codes.lack_of_num);
                    int cp = (int?)task["checkpoint"] ?? 0;
                    if (cp > 0 && !p.S["checkpoints"].Any(c => (int)c == cp)) return new Reply(cp_not_succeed);
                    foreach (var i in items) Take(p, (int)i["id"], (int)i["num"]);
                }
                if (nextId > 0 && !content["next"].Any(n => (int)n["id"] == nextId)) return new Reply(Codes.id_not_exist);
                Plots(p).Remove(id.ToString());
                if (nextId > 0)
                {
                    Plots(p)[nextId.ToString()] = 0;
                    return PlotOf(p, nextId);
                }
                foreach (var next in plot["then"] ?? new JArray()) Plots(p)[(string)next] = 0;
                Give(p, content["reward"]);
                return null;
            });
        }

        JObject Plots(Player p) { return (JObject)p.S["plots"]; }

        JToken PlotOf(Player p, int id)
        {
            var plot = Row("plots", id).DeepClone();
            plot["status"] = Plots(p)[id.ToString()];
            return plot;
        }

        void Give(Player p, JToken reward)
        {
            if (reward == null) return;
            var info = p.S["info"];
            info["gold"] = (int)info["gold"] + ((int?)reward["gold"] ?? 0);
            foreach (var f in new[] { "oran", "zanty", "elf", "parliament" }) info[f] = (int)info[f] + ((int?)reward["prestige"]?[f] ?? 0);
            if (reward["items"] != null) Give(p, (JArray)reward["items"], 7);
            // A hero given is owned (status 2), in its own row when the player has one (a hero for hire).
            var heroes = (JArray)p.S["heroes"];
            foreach (var h in reward["heroes"] ?? new JArray())
            {
                if (!heroes.Any(x => (int)x["heroId"] == (int)h)) heroes.Add(new JObject { ["id"] = heroes.Count + 1, ["heroId"] = h });
                heroes.First(x => (int)x["heroId"] == (int)h)["status"] = 2;
            }
        }
    }
}
