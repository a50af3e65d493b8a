/*
 * Serializable event definitions: each MapEvent ties an array of hero ids to a list of dialogs,
 * one trigger and a list of results. Trigger compares by value over its type and two integer
 * arguments, with a matching hash code, so triggers can be compared or used as dictionary keys.
 * ENTER, LOSE and WIN are shared instances whose arguments are both zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MapEditor
{
    #region event defination

    [System.Serializable]
    public class MapEvent
    {
        public int[] heroes;
        public List<Dialog> dialogs;
        public Trigger trigger;
        public List<EventResult> results;
    }

    [System.Serializable]
    public class Dialog
    {
        public string msg;
        public DialogType type;
        public int id;
    }

    [System.Serializable]
    public class Trigger
    {
        /// <summary>
        /// A freshly built Trigger(TriggerType.Win) equals WIN, because Equals compares field
        /// values rather than references.
        /// </summary>
        public static Trigger ENTER = new Trigger(TriggerType.Enter);
        public static Trigger LOSE = new Trigger(TriggerType.Lose);
        public static Trigger WIN = new Trigger(TriggerType.Win);

        public Trigger(TriggerType type, int first = 0, int second = 0)
        {
            this.type = type;
            this.first = first;
            this.second = second;
        }
        public int first;
        public int second;
        public TriggerType type = TriggerType.Enter;

        public override bool Equals(object obj)
        {
            if (obj is Trigger)
            {
                Trigger b = obj as Trigger;
                if (type == b.type && first == b.first && second == b.second) return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Example: type Win (5), first 2, second 3 gives (5*31+2)*31+3 = 157*31+3 = 4870.
            return ((int)type * 31 + first) * 31 + second;
        }
    }

    [System.Serializable]
    public class EventResult
    {
        public int first;
        public int second;
        public int third;
        public Result type = Result.Win;
    }
    #endregion
}
