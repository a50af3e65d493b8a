/*
 * Shows one equipment slot and its hover tooltip. `SetData` switches between a filled state and an
 * empty state, and the hover handlers post tooltip events only while the slot holds equipment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class EquipShow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public RawImage icon;
        public Image Null;
        public Image have;
        public Image Bg;
        public EquipType Type { get; set; }
        public VEquipment VEquip { get; private set; }

        void Start()
        {

        }

        /// <summary>
        /// Any id above zero is treated as real equipment. Zero or a negative id clears `VEquip`
        /// and shows the empty-slot images instead of the icon.
        /// </summary>
        public void SetData(int id)
        {
            if (id > 0)
            {
                VEquip = GameManager.Instance.GetEquipment(id);
                icon.enabled = true;
                // The sprite's name is the equipment id written as text, so id 105 loads "105"
                // from the equipment sprite bundle into `icon`.
                Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_EQUIP, id.ToString(), icon);
                Null.enabled = false;
                have.enabled = true;
                Bg.enabled = false;
            }
            else
            {
                VEquip = null;
                icon.enabled = false;
                Null.enabled = true;
                have.enabled = false;
                Bg.enabled = true;
            }
        }

        /// <summary>
        /// Builds the tooltip text from the cached `VEquip`, along with any ids the parser puts in
        /// `ids`, and queues the show event.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (VEquip == null)
                return;
            string message = ParseMessage.ParseEquipInfo(VEquip, out List<int> ids);
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, message, ids));
        }

        /// <summary>
        /// The hide event uses the same first argument (1) as the show event in `OnPointerEnter`.
        /// An empty slot posts neither event.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            if (VEquip == null)
                return;
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
        }
    }
}
