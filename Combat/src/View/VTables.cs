// View models of the static tables the game loads at start (buffs, chartlets, terms, cities, NPCs, checkpoints).
using System.Collections.Generic;

namespace View
{
    /// <summary>
    /// type, layer and turn are plain ints, and equalName is a second name string beside name.
    /// </summary>
    public class VBuff
    {
        public int id;
        public string scriptName;
        public string name;
        public string desc;
        public string equalName;
        public int type;
        public int layer;
        public int turn;
    }

    /// <summary>
    /// block and repeat are flags; buffId is an id held as an int.
    /// </summary>
    public class VChartlet
    {
        public int id;
        public string name;
        public bool block;
        public bool repeat;
        public int buffId;
    }

    public class VTerm
    {
        public int id;
        public string name;
        public string desc;
    }

    /// <summary>
    /// Holds both id and cityId, and NPC below also carries a cityId.
    /// </summary>
    public class City
    {
        public int id;
        public int cityId;
        public string name;
        public int bgId;
        public int pointId;
    }

    public class NPC
    {
        public int id;
        public int cityId;
        public int type;
        public string name;
        public List<string> dialogs;
    }

    /// <summary>
    /// lastId is another checkpoint id kept as a plain int; type takes the values listed below.
    /// </summary>
    public class Checkpoint
    {
        public int id;
        public int areaId;
        public int lastId;
        public string name;
        public int type;
    }

    // Checkpoint.type values (as CombatMode).
    public static class CheckpointType
    {
        /// <summary>
        /// Being const ints rather than an enum, these compare straight with the int
        /// Checkpoint.type without a cast.
        /// </summary>
        public const int plot = 3;
        public const int boss = 4;
    }
}
