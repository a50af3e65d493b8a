/*
 * A study slot that holds one inventory item. Filling the slot takes one from that item's count,
 * clearing it with RemoveShow gives one back, and ResetShow empties the slot without returning the
 * count.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StudyShow : MonoBehaviour, IPointerClickHandler
{
    public RawImage icon;

    public StudyUserItem UserItem { get; private set; }

    private void Start()
    {
    }

    public void SetShow(StudyUserItem studyUserItem)
    {
        UserItem = studyUserItem;
        // Num's setter also updates the item's label and mask. With Num at 1, this makes it 0, and
        // the masked item then ignores clicks.
        UserItem.Num--;
        icon.enabled = true;
        icon.texture = UserItem.icon.texture;
    }

    public void RemoveShow()
    {
        if (UserItem == null)
        {
            return;
        }
        UserItem.Num++;
        UserItem = null;
        icon.enabled = false;
    }

    /// <summary>
    /// Unlike RemoveShow, this leaves the item's count unchanged.
    /// </summary>
    public void ResetShow()
    {
        if (UserItem == null)
        {
            return;
        }
        UserItem = null;
        icon.enabled = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            RemoveShow();
        }
    }
}
