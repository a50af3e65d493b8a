/*
 * Shows the hover tip for the shop tile it sits under. Entering queues a MouseTipsEvent with the
 * tile's SetEnter text, and leaving queues one that hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopItemEnter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private ShopItem shopItem;

    private void Start()
    {
        // The tile is found on this object or a parent, once, at Start.
        shopItem = GetComponentInParent<ShopItem>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, shopItem.SetEnter(), null));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }
}
