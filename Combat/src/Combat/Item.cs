using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Combat
{
    /// <summary>
    /// One cell of the battlefield grid (the map data of a cell is MapEditor.Item). A click on it plays the turn:
    /// select a hero that can act, pick a cell of its route, then confirm, attack or cast on a target.
    /// </summary>
    public class Item : MonoBehaviour, IPointerClickHandler
    {
        public GameObject redGO; //攻击边缘标记
        public RawImage collageRI; //路径上的集锦
        public _Vector position; //格子坐标
        public Organism Body { get; set; } //格子上的单位
        public MapEditor.TerrainAttr attribute { get; set; } //地形
        public bool IsAttackable => redGO.activeSelf;
        public bool IsHelpable { get; set; }
        private Trigger trigger;

        /// <summary>
        /// The trigger object is placed on the cell.
        /// </summary>
        public Trigger Trigger
        {
            get { return trigger; }
            set
            {
                trigger = value;
                if (value != null)
                    value.transform.SetParent(transform, false);
            }
        }

        void Awake()
        {
            Mark(false, false);
            ShowCollage(null);
        }

        /// <summary>
        /// Shows or hides the move marker ("Blue") and the attack marker.
        /// </summary>
        public void Mark(bool blue, bool red)
        {
            transform.Find("Blue").gameObject.SetActive(blue);
            redGO.SetActive(red);
        }

        public bool IsOccupiable(int monsterId)
        {
            return IsOccupiable(GameManager.Instance.GetMonster(monsterId).moveAttr);
        }

        public bool IsOccupiable(Character c)
        {
            return IsOccupiable(c.moveAttr);
        }

        // Free, not blocked by a chartlet, and a terrain the unit moves on (MoveAttr and TerrainAttr share bits).
        bool IsOccupiable(MoveAttr moveAttr)
        {
            return Body == null && !(Trigger is Chartlet && (Trigger as Chartlet).isBlock) && ((int)moveAttr & (int)attribute) != 0;
        }

        /// <summary>
        /// HasBody(true): an enemy stands here; HasBody(false): anyone.
        /// </summary>
        public bool HasBody(bool isEnemy)
        {
            return Body != null && (!isEnemy || Body.IsEnemy);
        }

        public void ShowCollage(Texture tex)
        {
            collageRI.texture = tex;
            collageRI.gameObject.SetActive(tex != null);
        }

        /// <summary>
        /// The cell's trigger acts on the unit standing here (the event point acts through DoEvent).
        /// </summary>
        public void DoTrigger()
        {
            if (Body != null && Trigger != null && !(Trigger is EventPoint))
                Trigger.Do(Body);
        }

        public void DoEvent()
        {
            if (Body != null && Trigger is EventPoint)
                Trigger.Do(Body);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            CombatController cc = CombatController.Instance;
            MapController mc = MapController.Instance;
            Hero hero = Body as Hero;
            if (Body != null) // the unit panels show it within the click (tutorial 3 looks up the ally panel's skill icon next)
                EventManager.Instance.TriggerEvent(new OrganismClick { Organism = Body });
            if (cc.Mode == OpMode.Normal && cc.CanAction && hero != null && hero.CanAction)
            {
                cc.Current = hero;
                cc.Mode = OpMode.Move;
                mc.ShowMove(hero);
            }
            else if (cc.Mode == OpMode.Move)
            {
                // The confirmed cell again, an enemy in reach or a target of the armed skill: act.
                if (this == mc.ConfirmItem || IsHelpable || IsAttackable && (HasBody(true) || cc.Current.skill.isActive))
                {
                    cc.Current.DoSkill(this);
                    cc.ExitMode();
                }
                else if (mc.MoveItems.Contains(this))
                    cc.ConfirmRoute(this);
                else
                    cc.ExitMode();
            }
            else if (cc.Mode == OpMode.Reform)
            {
                // The first click picks a chartlet, a second click on it reforms (removes) it.
                Chartlet chartlet = Trigger as Chartlet;
                if (chartlet != null && chartlet == cc.Reform)
                {
                    cc.ReformConsume();
                    chartlet._Destroy();
                    cc.ExitMode();
                }
                else if (chartlet != null)
                {
                    if (cc.Reform != null)
                        cc.Reform.ScaleTo(1);
                    cc.Reform = chartlet;
                    chartlet.ScaleTo(1.2f);
                }
                else
                    cc.ExitMode();
            }
        }
    }
}
