/*
 * A display-only item cell: it shows an item's icon and count, raises a hover tooltip through
 * MouseTipsEvent, and goes back to the village pool on Delete. The icon loads asynchronously, so
 * it appears only once the bundle callback fires.
 */
using Life;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public class SpecialItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage icon;
    public Text num;

    public VUserItem UserItem { get; private set; }
    public VItem Info { get; private set; }

    private void Start()
    {

    }

    public void SetData(VUserItem userItem)
    {
        UserItem = userItem;
        // Info is looked up from the item id and is later used for both the icon path and the
        // tooltip text.
        Info = GameManager.Instance.GetItem(userItem.itemId);
        BundleManager.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, (texture) =>
        {
            icon.texture = texture;
        });
        num.text = userItem.num.ToString();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, true, ParseMessage.ParseItemInfo(Info), null));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the cell queues the same tooltip event with the show flag off and empty text.
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }

    public void Delete()
    {
        VillageController.Pool.Despawn(transform, VillageController.Pool.group);
    }
}
