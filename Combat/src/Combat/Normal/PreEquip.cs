/*
 * One owned piece of equipment in the inventory grid. SetData resolves the equipment definition
 * from the owned item and loads its icon. EquipShow and EquipLeave link it to an EquipSelect slot
 * or unlink it, keeping the slot's Equip and this item's highlight in step. Clicks never change
 * state directly. They queue a NormalEquipOn event, and PrepareEquip answers it by calling
 * EquipShow or EquipLeave. Hovering queues a tooltip event of kind 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Combat.Normal {
    public class PreEquip : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
        public RawImage Icon;
        public Image choose;
        /// <summary>
        /// The owned instance, whose id is what gets saved, unlike VEquip.id, which identifies the
        /// equipment kind.
        /// </summary>
        public View.VUserEquip UserEquip { get; private set; }
        public View.VEquipment VEquip { get; private set; }
        /// <summary>
        /// Doubles as the "already in a slot" flag that PrepareEquip checks before placing
        /// equipment.
        /// </summary>
        public bool IsChoose {
            get { return choose.enabled; }
            set { choose.enabled = value; }
        }
        public EquipSelect EquipChoose { get; private set; }

        private void Start() {

        }
        public void SetData(View.VUserEquip userEquip) {
            UserEquip = userEquip;
            VEquip = GameManager.Instance.GetEquipment(userEquip.equipId);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_EQUIP, VEquip.id.ToString(), Icon);
            IsChoose = false;
        }
        public void EquipShow(EquipSelect choose) {
            EquipChoose = choose;
            IsChoose = true;
            choose.ChooseEquip(this);
        }
        public void EquipLeave() {
            // Requires a current slot; this is only reached for equipment that EquipShow has
            // placed.
            EquipChoose.RemoveEquip();
            EquipChoose = null;
            IsChoose = false;
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Left) {
                // A chosen item asks to be removed and an unchosen one asks to be added; the
                // listener picks the slot.
                if (IsChoose) {
                    Singleton<EventManager>.Instance.QueueEvent(new NormalEquipOn(false, this));
                } else {
                    Singleton<EventManager>.Instance.QueueEvent(new NormalEquipOn(true, this));
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData) {
            List<int> ints;
            // The parse call fills ints alongside the tooltip text, and both are sent with the
            // event.
            string tip = ParseMessage.ParseEquipInfo(VEquip, out ints);
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, tip, ints));
        }

        public void OnPointerExit(PointerEventData eventData) {
            // Hides the same tooltip kind that OnPointerEnter showed.
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
        }

        public void Delete() {
            DestroyImmediate(gameObject);
        }
    }
}
