// Trial (abyss tower) endpoints of the server stand-in: one run per player in S["trial"] (null when none),
// the player's best finished run in S["trialBest"], join tickets in S["trialTickets"].
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        // Card numbers of the game's View.Card.
        const int Bonfire = 0, Train = 1, Normal = 2, Elite = 3, Boss = 4, Gamble = 5, Fete = 6, Shaman = 7, Divine = 8, Military = 9;
        const int trial_closed = 20701, trial_not_join = 20702;
        static readonly string[] statues = { "war", "guard", "cure", "arcane", "triumph", "greed" };
        readonly Dictionary<string, JArray> fights = new Dictionary<string, JArray>();

        void Trial()
        {
            Route("/trial/query", (p, b) => p.S["trial"]);
            Route("/trial/join", (p, b) =>
            {
                if ((int)p.S["trialTickets"] <= 0) return new Reply(Codes.lack_of_num);
                p.S["trialTickets"] = (int)p.S["trialTickets"] - 1;
                p.S["trial"] = JObject.FromObject(new
                {
                    status = 0, gold = 0, floor = 0, floorCard = new int[0], hero = new object[0], equip = Suit(p, new int[5]),
                    skill = new { current = new int[0] }, statue = statues.ToDictionary(s => s, s => 0), card = new { select = Bonfire }
                });
                return null;
            });
            Route("/trial/prepare", (p, b) =>
            {
                var t = p.S["trial"] as JObject;
                var ids = b["uhIds"]?.Values<int>().ToList() ?? new List<int>();
                var owned = ids.Select(id => p.S["heroes"].FirstOrDefault(h => (int)h["id"] == id)).ToList();
                if (t == null || ((JArray)t["hero"]).Count > 0 || ids.Count == 0 || ids.Count > 10 || owned.Contains(null))
                    return new Reply(Codes.param_error);
                t["hero"] = new JArray(owned.Select(h =>
                {
                    int hp = (int)Table("heroes").First(v => (int)v["id"] == (int)h["heroId"])["hp"];
                    return JObject.FromObject(new { id = (int)h["heroId"], hp, maxHp = hp, status = 0 });
                }));
                t["equip"] = Suit(p, b["ueIds"]?.Values<int>().ToArray() ?? new int[5]);
                return null;
            });
            Route("/trial/card/draw", (p, b) =>
            {
                var t = p.S["trial"] as JObject;
                if (t == null || ((JArray)t["hero"]).Count == 0 || (int)t["status"] == 1) return new Reply(trial_not_join);
                // Every tenth floor is a boss; else three different cards of the others.
                var cards = ((int)t["floor"] + 1) % 10 == 0 ? new List<int> { Boss }
                    : new[] { Bonfire, Train, Normal, Elite, Gamble, Fete, Shaman, Divine, Military }.OrderBy(c => random.Next()).Take(3).ToList();
                t["drawn"] = new JArray(cards);
                return cards;
            });
            Route("/trial/card/select", (p, b) =>
            {
                var t = p.S["trial"] as JObject;
                int i = (int?)b["index"] ?? -1;
                if (t?["drawn"] == null || i < 0 || i >= t["drawn"].Count()) return new Reply(Codes.param_error);
                int card = (int)t["drawn"][i];
                t.Remove("drawn");
                int grade = (int)t["floor"] / 10 + 1;
                var monsters = Table("monsters").Select(m => (int)m["id"]).ToList();
                t["card"] = JObject.FromObject(new
                {
                    select = card, times = 0, gold = 10 * grade, collage = random.Next(4),
                    monsterIds = Enumerable.Range(0, card == Elite ? 4 : 3).Select(_ => monsters.Count == 0 ? 0 : monsters[random.Next(monsters.Count)]),
                    eld = "boss"
                });
                t["status"] = 1;
                foreach (var h in t["hero"].Where(h => (int)h["hp"] > 0))
                {
                    // The bonfire heals the living by half, training raises their hit points by a tenth.
                    if (card == Bonfire) h["hp"] = System.Math.Min((int)h["maxHp"], (int)h["hp"] + (int)h["maxHp"] / 2);
                    if (card == Train) h["hp"] = (int)h["hp"] + (int)h["maxHp"] / 10;
                    if (card == Train) h["maxHp"] = (int)h["maxHp"] + (int)h["maxHp"] / 10;
                }
                if (card == Bonfire || card == Train) Climb(t);
                return null;
            });
            Route("/trial/card/gamble", (p, b) => Play(p, Gamble, (t, cost) =>
            {
                int wage = new[] { 0, 10, 20, 50 }[System.Math.Clamp((int?)b["wage"] ?? 1, 1, 3)];
                if ((int)t["card"]["times"] >= 3) return new Reply(Codes.lack_of_num);
                if ((int)t["gold"] < wage) return new Reply(Codes.lack_of_gold);
                int face = random.Next(1, 7);
                // Single wins on an odd face, double on an even one.
                t["gold"] = (int)t["gold"] + ((face % 2 == 1) == (bool)b["single"] ? wage : -wage);
                t["card"]["times"] = (int)t["card"]["times"] + 1;
                return face;
            }));
            Route("/trial/card/fete", (p, b) => Play(p, Fete, (t, cost) =>
            {
                var hero = t["hero"].FirstOrDefault(h => (int)h["id"] == ((int?)b["id"] ?? 0) && (int)h["hp"] <= 0);
                if (b["id"] != null && hero == null) return new Reply(Codes.param_error);
                if (hero != null && !Pay(t, cost)) return new Reply(Codes.lack_of_gold);
                if (hero != null) hero["hp"] = (int)hero["maxHp"];
                Climb(t);
                return null;
            }));
            Route("/trial/card/shaman", (p, b) => Play(p, Shaman, (t, cost) =>
            {
                int i = (int?)b["index"] ?? -1;
                if (i < 0 || i > 5 || (int)t["card"]["times"] >= 3) return new Reply(Codes.param_error);
                if ((int)t["statue"][statues[i]] >= 5) return new Reply(Codes.top_of_level);
                if (!Pay(t, cost)) return new Reply(Codes.lack_of_gold);
                t["statue"][statues[i]] = (int)t["statue"][statues[i]] + 1;
                t["card"]["times"] = (int)t["card"]["times"] + 1;
                return null;
            }));
            Route("/trial/card/military", (p, b) => Play(p, Military, (t, cost) =>
            {
                if (b["ueIds"] != null && !Pay(t, cost)) return new Reply(Codes.lack_of_gold);
                if (b["ueIds"] != null) t["equip"] = Suit(p, b["ueIds"].Values<int>().ToArray());
                Climb(t);
                return null;
            }));
            Route("/trial/card/divine", (p, b) => Play(p, Divine, (t, cost) =>
            {
                // The divine card lifts the monster passives in force.
                if (!Pay(t, cost)) return new Reply(Codes.lack_of_gold);
                t["skill"]["current"] = new JArray();
                Climb(t);
                return null;
            }));
            Route("/trial/card/pass", (p, b) =>
            {
                var t = p.S["trial"] as JObject;
                if (t == null || (int)t["status"] != 1 || (int)t["card"]["select"] >= Normal && (int)t["card"]["select"] <= Boss)
                    return new Reply(trial_not_join);
                Climb(t);
                return null;
            });
            Route("/trial/combat", (p, b) =>
            {
                var t = p.S["trial"] as JObject;
                var ids = b["heroIds"]?.Values<int>().ToList();
                int card = t == null ? -1 : (int)t["card"]["select"];
                if ((int?)t?["status"] != 1 || card < Normal || card > Boss || ids == null || ids.Count == 0
                    || ids.Any(id => !t["hero"].Any(h => (int)h["id"] == id && (int)h["hp"] > 0)))
                    return new Reply(Codes.param_error);
                var key = System.Guid.NewGuid().ToString("N");
                fights[key] = new JArray(ids);
                return key;
            });
            Route("/trial/pass", (p, b) =>
            {
                var t = p.S["trial"] as JObject;
                JArray ids;
                if (t == null || !fights.Remove((string)b["key"] ?? "", out ids)) return new Reply(Codes.param_error);
                // A hero that went into the fight and is not reported fell.
                foreach (var h in t["hero"].Where(h => ids.Any(id => (int)id == (int)h["id"])))
                {
                    var r = b["heroes"]?.FirstOrDefault(x => (int)x["id"] == (int)h["id"]);
                    h["hp"] = System.Math.Max(0, (int?)r?["hp"] ?? 0);
                    h["status"] = (int)h["hp"] > 0 ? 0 : 1;
                }
                // Coins by card (normal, elite, boss) and floor block; the greed statue adds 8% a level.
                int gold = 10 * ((int)t["floor"] / 10 + 1) * ((int)t["card"]["select"] - 1) * (100 + 8 * (int)t["statue"]["greed"]) / 100;
                t["gold"] = (int)t["gold"] + gold;
                Climb(t);
                return gold;
            });
            Route("/trial/finish", (p, b) =>
            {
                var t = p.S["trial"] as JObject;
                if (t == null) return new Reply(trial_closed);
                // Scores: the coins, 100 a boss beaten (every tenth floor), 100 a statue at level 5; triumph adds 4% a level.
                int gold = (int)t["gold"], step = (int)t["floor"] / 10 * 100, statue = statues.Count(s => (int)t["statue"][s] == 5) * 100;
                int total = (gold + step + statue) * (100 + 4 * (int)t["statue"]["triumph"]) / 100;
                var reward = JObject.FromObject(new { gold = total, items = new object[0], box = new { normalBox = (int)t["floor"] / 5, middleBox = (int)t["floor"] / 10, seniorBox = (int)t["floor"] / 20, vipBox = 0 } });
                p.S["info"]["gold"] = (int)p.S["info"]["gold"] + total;
                Boxes(p, reward["box"]);
                if (!(p.S["trialBest"] is JObject) || (int)p.S["trialBest"]["point"] < total)
                    p.S["trialBest"] = JObject.FromObject(new { point = total, hero = t["hero"].Select(h => (int)h["id"]) });
                p.S["trial"] = null;
                return new { gold, step, statue, total, reward };
            });
            Route("/trial/rank", (p, b) =>
            {
                var ranked = Accounts.Values.Where(a => a.S["trialBest"] is JObject).OrderByDescending(a => (int)a.S["trialBest"]["point"]).ToList();
                int me = ranked.IndexOf(p);
                return new
                {
                    list = ranked.Take((int?)b["limit"] ?? 100).Select(a => new { name = (string)a.S["nickName"], point = a.S["trialBest"]["point"], hero = a.S["trialBest"]["hero"] }),
                    rank = me + 1, point = me < 0 ? 0 : (int)p.S["trialBest"]["point"], hero = me < 0 ? null : p.S["trialBest"]["hero"]
                };
            });
        }

        // Runs an event card's request when that card is being played; cost is the card's price.
        object Play(Player p, int card, System.Func<JObject, int, object> apply)
        {
            var t = p.S["trial"] as JObject;
            if (t == null || (int)t["status"] != 1 || (int)t["card"]["select"] != card) return new Reply(trial_not_join);
            return apply(t, (int)t["card"]["gold"]);
        }

        static bool Pay(JObject t, int cost)
        {
            if ((int)t["gold"] < cost) return false;
            t["gold"] = (int)t["gold"] - cost;
            return true;
        }

        // The card is played: the floor is climbed and its card recorded in the block of ten; from floor 30 each
        // tenth floor brings one more monster passive.
        void Climb(JObject t)
        {
            int floor = (int)t["floor"] + 1;
            t["floor"] = floor;
            t["status"] = 0;
            t["floorCard"] = floor % 10 == 0 ? new JArray() : new JArray(t["floorCard"].Append(t["card"]["select"]));
            var passives = Table("monsterPassiveSkills");
            if (floor >= 30 && floor % 10 == 0 && passives.Any())
                ((JArray)t["skill"]["current"]).Add(passives[random.Next(passives.Count())]["id"]);
        }

        // The equipment suit of five owned-equipment ids (0 = empty), in slot order, as equipment ids.
        static JObject Suit(Player p, int[] ueIds)
        {
            int Def(int i) => (int?)p.S["equips"].FirstOrDefault(e => i < ueIds.Length && (int)e["id"] == ueIds[i])?["equipId"] ?? 0;
            return JObject.FromObject(new { weaponId = Def(0), armorId = Def(1), drugId = Def(2), decorationId1 = Def(3), decorationId2 = Def(4) });
        }
    }
}
