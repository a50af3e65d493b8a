using UnityEngine;

namespace Combat
{
    /// <summary>
    /// A cell trigger made from a map element (MapEditor.Chartlet, EscapePoint, TreasureBox, EventPoint).
    /// What the triggers do comes with the grid's issue; for now the members are declared with default bodies.
    /// </summary>
    public abstract class Trigger : MonoBehaviour
    {
    }

    public class Chartlet : Trigger
    {
        public string cname;
        public bool isBlock;
        public bool isRepeat;
        public int buffID;

        public void ReformShow()
        {
        }

        public void ScaleTo(float scale)
        {
        }

        public void _Destroy()
        {
        }
    }

    public class EscapePoint : Trigger
    {
    }

    public class TreasureBox : Trigger
    {
        public int itemId;
    }

    public class EventPoint : Trigger
    {
        public int id;
    }
}
