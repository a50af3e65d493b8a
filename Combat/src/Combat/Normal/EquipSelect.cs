/*
 * A slot that shows one piece of equipment chosen for the current page. It keeps a reference back
 * to the PreEquip it displays, and a left click asks for that equipment to be taken off.
 */
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Combat.Normal {
    public class EquipSelect : global::EquipSelect, IPointerClickHandler {
        public PreEquip Equip { get; private set; }

        /// <summary>
        /// Called from PreEquip.EquipShow, which also marks the PreEquip as chosen, so the two
        /// sides stay linked.
        /// </summary>
        public void ChooseEquip(PreEquip onEquip) {
            Equip = onEquip;
            SetEquip(onEquip.VEquip.id);
        }
        public void RemoveEquip() {
            Equip = null;
            ClearEquip();
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Left) {
                // An empty slot ignores clicks; otherwise a hide request is queued for the linked
                // equipment.
                if (Equip != null) {
                    Singleton<EventManager>.Instance.QueueEvent(new NormalEquipOn(false, Equip));
                }
            }
        }
    }
}
