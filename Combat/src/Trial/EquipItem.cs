/*
 * Shows one owned piece of equipment as a clickable tile. SetData binds the owned record and its
 * equipment definition, then loads the icon. The pointer handlers do not act directly; they turn
 * clicks and hovers into queued events. A listener answers the click by calling EquipShow or
 * EquipLeave, which keep the tile's highlight, its EquipGrid and the grid's own slot in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class EquipItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public RawImage icon;

        public Image choose;

        public VUserEquip UserEquip { get; private set; }

        public VEquipment VEquip { get; private set; }

        /// <summary>
        /// The highlight image's enabled state doubles as the placed flag. EquipShow sets it and
        /// EquipLeave clears it, so it reads as whether the tile sits in a grid.
        /// </summary>
        public bool IsChoose
        {
            get
            {
                return choose.enabled;
            }
            set
            {
                choose.enabled = value;
            }
        }

        public EquipGrid EquipGrid { get; private set; }

        private void Start()
        {

        }
        /// <summary>
        /// 设置装备
        /// </summary>
        public void SetData(VUserEquip userEquip)
        {
            UserEquip = userEquip;
            VEquip = GameManager.Instance.GetEquipment(userEquip.equipId);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_EQUIP, VEquip.id.ToString(), icon);
        }

        public void EquipShow(EquipGrid grid)
        {
            this.EquipGrid = grid;
            IsChoose = true;
            grid.OnEquip(this);
        }

        /// <summary>
        /// Call this only after EquipShow: EquipGrid is dereferenced, so calling it on a tile that
        /// is not in a grid throws a NullReferenceException.
        /// </summary>
        public void EquipLeave()
        {
            this.EquipGrid.RemoveEquip();
            this.EquipGrid = null;
            IsChoose = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // The event asks for the opposite of the current state: a placed tile requests
                // removal (false) and a free tile requests placement (true).
                if (IsChoose)
                {
                    Singleton<EventManager>.Instance.QueueEvent(new TrialEquipClick(false, this));
                }
                else
                {
                    Singleton<EventManager>.Instance.QueueEvent(new TrialEquipClick(true, this));
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Hovers that come before SetData has bound a definition are ignored.
            if (VEquip == null)
            {
                return;
            }
            List<int> moduleIds;
            string text = ParseMessage.ParseEquipInfo(VEquip, out moduleIds);
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, text, moduleIds));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (VEquip == null)
            {
                return;
            }
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
        }

        public void Delete()
        {
            // The tile goes back to the shared pool instead of being destroyed, so it can be
            // spawned again and given new data.
            TrialController.Pool.Despawn(this.transform, TrialController.Pool.group);
        }
    }
}
