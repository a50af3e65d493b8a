/*
 * Hover handler on a market equipment icon: entering builds the tooltip text and monster id list
 * from the item set by SetData and queues them as a tooltip event; leaving hides the tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MarketEquipEnter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private MarketEquipItem equipItem;

    public void SetData(MarketEquipItem equipItem)
    {
        this.equipItem = equipItem;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        List<int> monsters;
        string info = ParseMessage.ParseEquipInfo(equipItem.Equip, out monsters);
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, true, info, monsters));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }
}
