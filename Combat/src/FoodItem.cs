/*
 * Shows one food stack from the player's items as a clickable slot: SetFood fills the icon, count
 * and item info, and a left click queues a UseFood event carrying this slot. Hovering shows or
 * hides the item tooltip. The choose highlight is lit while the left button is held down and
 * cleared on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Life;

public class FoodItem : MonoBehaviour,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler,IPointerEnterHandler,IPointerExitHandler
{
    public RawImage icon;
    public Text num;
    public Image choose;
    public View.VUserItem UserItem { get; private set; }
    public View.VItem Info { get; private set; }

    public bool IsChoose
    {
        get { return choose.enabled; }
        set { choose.enabled = value; }
    }

    void Start()
    {
    }

    /// <summary>
    /// 设置食物数据
    /// </summary>
    /// <param name="item"></param>
    public void SetFood(View.VUserItem item)
    {
        UserItem = item;
        num.text = UserItem.num.ToString();
        Info= GameManager.Instance.GetItem(UserItem.itemId);
        // The texture loads through a callback, so the icon is set only when that callback runs.
        BundleManager.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, (texture) => { icon.texture = texture; });
        IsChoose = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            EventManager.Instance.QueueEvent(new UseFood(this));
        }
    } 

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // IsChoose reads this same image, so it is true only while the press lasts.
            choose.enabled = true;
        }
    } 

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            choose.enabled = false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, true, ParseMessage.ParseItemInfo(Info), null));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }

    /// <summary>
    /// 自己销毁自己
    /// </summary>
    public void Delete()
    {
        // Returns the slot to the shared pool instead of destroying it, so it can be spawned
        // again.
        VillageController.Pool.Despawn(transform, VillageController.Pool.group);
    }
}
