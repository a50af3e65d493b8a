/*
 * The staging slot for the sell panel. Click takes a bag item and shows its icon, and it raises
 * AhOnEvent so that AhSell fills in the price form. ReSet and a left click on the slot both give
 * the item back, but only the click raises AhSetEvent to clear the form.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToSell : MonoBehaviour, IClick, IPointerClickHandler
{
    public RawImage icon;

    public UserItem CurrentItem { get; private set; }
    public bool IsSell
    {
        get
        {
            return CurrentItem != null;
        }
    }

    public void Start()
    {
    }

    /// <summary>
    /// Called with a bag item's temporary copy. The copy is hidden whether the item is accepted or
    /// refused.
    /// </summary>
    public void Click(TempBagItem tempItem)
    {
        ///获取道具
        UserItem item = tempItem.Item;
        // Split items are refused, and OverOperate is called on them at once.
        if (item.IsSplit)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_DONTPUT"));
            tempItem.Hide();
            item.OverOperate();
            return;
        }

        // A new item replaces the staged one, which is first released with OverOperate.
        if (IsSell)
        {
            CurrentItem.OverOperate();
        }
        ///展示使用图标(在此不需要计算)
        CurrentItem = tempItem.Item;
        tempItem.Hide();
        icon.enabled = true;
        icon.texture = CurrentItem.icon.texture;
        Singleton<EventManager>.Instance.QueueEvent(new AhOnEvent(CurrentItem));
    }

    public void ReSet()
    {
        // Releases the staged item without raising AhSetEvent. The callers here clear the form
        // themselves.
        icon.enabled = false;
        if (IsSell)
        {
            CurrentItem.OverOperate();
        }
        CurrentItem = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left && IsSell)
        {
            // Takes the item back out of the slot, passing its full count to StartOperate.
            CurrentItem.StartOperate(CurrentItem.Num);

            icon.enabled = false;
            CurrentItem = null;
            Singleton<EventManager>.Instance.QueueEvent(new AhSetEvent());
        }
    }
}
