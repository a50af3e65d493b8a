using DG.Tweening;
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// A cell trigger made from a map element (MapEditor.Chartlet, EscapePoint, TreasureBox, EventPoint); it acts on
    /// the unit that stops on its cell.
    /// </summary>
    public abstract class Trigger : MonoBehaviour
    {
        public abstract void Do(Organism body);
    }

    /// <summary>
    /// A chartlet gives its buff; it is used up unless isRepeat.
    /// </summary>
    public class Chartlet : Trigger
    {
        public string cname;
        public bool isBlock;
        public bool isRepeat;
        public int buffID;

        public override void Do(Organism body)
        {
            body.AddBuff(buffID);
            if (!isRepeat)
                _Destroy();
        }

        // A short pulse marks the chartlets that can be reformed.
        public void ReformShow()
        {
            transform.DOScale(1.1f, 0.3f).SetLoops(2, LoopType.Yoyo);
        }

        public void ScaleTo(float scale)
        {
            transform.DOScale(scale, 0.2f);
        }

        public void _Destroy()
        {
            CombatController.Instance.chartlets.Remove(this);
            GetComponentInParent<Item>().Trigger = null;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A hero reaching it leaves the battle.
    /// </summary>
    public class EscapePoint : Trigger
    {
        public override void Do(Organism body)
        {
            if (body is Hero)
                (body as Hero).Escape();
        }
    }

    /// <summary>
    /// A hero opens it: a box of kind itemId (1 normal, 2 middle, 3 senior) for the reward.
    /// </summary>
    public class TreasureBox : Trigger
    {
        public int itemId;

        public override void Do(Organism body)
        {
            if (!(body is Hero))
                return;
            CombatController.Instance.AddBox(itemId);
            GetComponentInParent<Item>().Trigger = null;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Raises the map events of this point.
    /// </summary>
    public class EventPoint : Trigger
    {
        public int id;

        public override void Do(Organism body)
        {
            CombatController.Instance.DoEvent(new MapEditor.Trigger(MapEditor.TriggerType.Point, id));
        }
    }
}
