/*
 * An equipment slot. SetEquip looks up the equipment for an id and shows its icon, and an id of 0
 * or less empties the slot. While the slot is filled, hovering queues a mouse tip built from the
 * parsed equipment info.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class EquipSelect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public View.EquipType Type { get; set; }
    public View.VEquipment VEquip { get; protected set; }

    public RawImage icon;
    public Image Null;
    public Image have;
    public Image Bg;

    protected virtual void Start()
    {

    }

    public virtual void SetEquip(int id)
    {
        // Ids of 0 or less clear the slot instead of being looked up.
        if (id <= 0)
        {
            ClearEquip();
            return;
        }

        VEquip = GameManager.Instance.GetEquipment(id);
        icon.enabled = true;
        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_EQUIP, id.ToString(), icon);
        // Filled state shows icon and have and hides Null and Bg. ClearEquip flips all four.
        Null.enabled = false;
        have.enabled = true;
        Bg.enabled = false;
    }

    public virtual void ClearEquip()
    {
        VEquip = null;
        icon.enabled = false;
        Null.enabled = true;
        have.enabled = false;
        Bg.enabled = true;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (VEquip == null)
            return;
        List<int> infos = null;
        string equipInfo = ParseMessage.ParseEquipInfo(VEquip, out infos);
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true,equipInfo,infos));
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        // A hide is queued even for an empty slot, where entering queued nothing.
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }
}
