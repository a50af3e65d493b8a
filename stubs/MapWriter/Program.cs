// Stand-in for the game's map editor (not available here): writes the battle maps (.eld, a BinaryFormatter MapEditor.Map,
// the format Serializer reads) to Combat/StreamingAssets. Run: dotnet run --project stubs/MapWriter
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using MapEditor;

static class Program
{
    static string dir = Path.Combine("Combat", "StreamingAssets");

    static void Main(string[] args)
    {
        if (args.Length > 0) dir = args[0];
        // 1: the road (kill all): terrain kinds, two deploy cells, a melee and a ranged bandit, a chartlet, a box,
        // an event point and story events.
        var road = New(1, new Condition { killEnermy = 0 },
            "..^^xotp",
            "D.~.....",
            "D..C1..2",
            "BP#.....");
        road.plates = new[] { new Plate { imageBytes = Png(320, 160), x = 0, y = 0 } };
        road.events = new List<MapEvent>
        {
            Event(new Trigger(TriggerType.Enter), "Bandits hold the road. Clear them out!"),
            Event(new Trigger(TriggerType.MonsterDie, 1), "One bandit down!"),
            Event(new Trigger(TriggerType.Point, 1), "A spring: the heroes feel refreshed.", new EventResult { type = Result.AllBuff, first = 5 }),
            Event(new Trigger(TriggerType.Win), "The road is clear."),
            Event(new Trigger(TriggerType.Lose), "Fall back!"),
        };
        Write("Checkpoint/1.eld", road);
        Write("default.eld", New(0, new Condition { killEnermy = 0 }, "D.1"));
        // 2: the gate (all heroes escape before round 3), a box and a guard on the way.
        var gate = New(2, new Condition { heroLeave = true, loseRound = 3 },
            ".....",
            "D..BE",
            "..3..");
        gate.events = new List<MapEvent> { Event(new Trigger(TriggerType.Enter), "Reach the gate before round 3!") };
        Write("Checkpoint/2.eld", gate);
        // 3: the lair (kill the boss, 2x2 at column 4, row 1).
        var lair = New(3, new Condition { killBoss = true },
            "......",
            "D.....",
            "D.....",
            "......");
        lair.boss = new Boss { id = 1, x = 4, y = 1 };
        Write("Checkpoint/3.eld", lair);
        // 60-63: the tutorials' open fields (the guides place the units); lost only by the round limit, as a
        // teacher may fall on purpose.
        int[][] fields = { new[] { 6, 6 }, new[] { 10, 6 }, new[] { 6, 4 }, new[] { 9, 4 } };
        for (int i = 0; i < fields.Length; i++)
            Write("Checkpoint/" + (60 + i) + ".eld", New(60 + i, new Condition { loseRound = 20 }, Enumerable.Repeat(new string('.', fields[i][0]), fields[i][1]).ToArray()));
        // 50-56: the skill bosses 2-8 (2x2 at column 3, row 1, organs on its left column), two deploy cells.
        for (int b = 2; b <= 8; b++)
        {
            var den = New(48 + b, new Condition { killBoss = true }, ".......", "D......", "D......", ".......");
            den.boss = new Boss { id = b, x = 3, y = 1 };
            Write("Checkpoint/" + (48 + b) + ".eld", den);
        }
        // 57: the yard, a training dummy (monster 199) at 4,1; 58: the menagerie, the passive monsters 201-237 from 3,5 on.
        var yard = New(57, new Condition { killEnermy = 0 }, ".......", "D......", "D......", ".......");
        yard.items[1][4] = new Item { isEnemy = true, monsterID = 199, attr = TerrainAttr.Plain };
        Write("Checkpoint/57.eld", yard);
        var zoo = New(58, new Condition { killEnermy = 0 }, "D.........", "D.........", "..........", "..........", "..........", "..........");
        for (int k = 0; k < 37; k++)
            zoo.items[5 - k / 7][3 + k % 7] = new Item { isEnemy = true, monsterID = 201 + k, attr = TerrainAttr.Plain };
        Write("Checkpoint/58.eld", zoo);
    }

    // Rows top first: '.' plain, '~' water, '^' hill, '#' no terrain, 'x' no entry, 'o' black hole, 't' no turn, 'p' no pass,
    // 'D' deploy cell, a digit: enemy monster of that id, 'C' chartlet 1, 'P' event point 1, 'B' treasure box (normal),
    // 'E' escape point.
    static Map New(int id, Condition condition, params string[] rows)
    {
        var map = new Map { id = id, condition = condition, items = new Item[rows.Length][] };
        for (int y = 0; y < rows.Length; y++)
        {
            string row = rows[rows.Length - 1 - y];
            map.items[y] = new Item[row.Length];
            for (int x = 0; x < row.Length; x++)
            {
                char c = row[x];
                var item = map.items[y][x] = new Item { isDeployable = c == 'D', isEnemy = char.IsDigit(c) };
                item.attr = c == '~' ? TerrainAttr.Water : c == '^' ? TerrainAttr.Hill : c == '#' ? TerrainAttr.None : c == 'x' ? TerrainAttr.NoEntry
                    : c == 'o' ? TerrainAttr.BlackHole : c == 't' ? TerrainAttr.NoTurn : c == 'p' ? TerrainAttr.NoPass : TerrainAttr.Plain;
                item.monsterID = char.IsDigit(c) ? c - '0' : 0;
                item.element = c == 'C' ? new Chartlet { id = 1 } : c == 'P' ? new EventPoint { id = 1 } : c == 'B' ? new TreasureBox { itemId = 1 } : c == 'E' ? new EscapePoint() : null;
            }
        }
        return map;
    }

    static MapEvent Event(Trigger trigger, string msg, params EventResult[] results)
    {
        return new MapEvent
        {
            trigger = trigger,
            dialogs = new List<Dialog> { new Dialog { msg = msg, type = DialogType.None } },
            results = new List<EventResult>(results),
        };
    }

    // A blank placeholder image: the PNG signature and header (its size) only.
    static byte[] Png(int width, int height)
    {
        var bytes = new List<byte> { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' };
        foreach (int v in new[] { width, height })
            bytes.AddRange(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        return bytes.ToArray();
    }

    static void Write(string name, Map map)
    {
        string path = Path.Combine(dir, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var stream = File.Create(path))
            new BinaryFormatter().Serialize(stream, map);
    }
}
