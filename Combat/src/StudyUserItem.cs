/*
 * An inventory entry in the lab's study view. It shows an item's icon and count and offers the
 * item to the lab UI on left click. Hovering shows its tooltip. Num writes through to the
 * underlying user item and keeps the count label and a mask in step. The mask blocks clicks once
 * the count reaches zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public class StudyUserItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    private LabUI labUI;
    public RawImage icon;
    public Text numT;
    public Image mask;

    public View.VUserItem VUserItem { get; private set; }

    public View.VItem Info { get; private set; }

    /// <summary>
    /// Writes straight into the VUserItem, so count changes made by study slots are kept in that
    /// object.
    /// </summary>
    public int Num
    {
        get
        {
            return VUserItem.num;
        }
        set
        {
            VUserItem.num = value;
            numT.text = value.ToString();
            // The mask turns on at zero or below and makes the entry unclickable.
            mask.enabled = value > 0 ? false : true;
        }
    }

    private void Start()
    {
        labUI = Singleton<UIManager>.Instance.Get<LabUI>();
    }

    public void SetData(VUserItem userItem)
    {
        this.VUserItem = userItem;
        Info = GameManager.Instance.GetItem(userItem.itemId);

        Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, texture =>
        {
            icon.texture = texture;
        });
        // This sets the label directly and leaves the mask unchanged; only the Num setter updates
        // the mask.
        numT.text = userItem.num.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (mask.enabled)
            {
                return;
            }
            labUI.AddStudyItem(this);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Queues a tooltip of kind 1 that holds the item's parsed description. The exit handler
        // queues the matching hide with empty text.
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, ParseMessage.ParseItemInfo(Info), null));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }

    public void Delete()
    {
        DestroyImmediate(gameObject);
    }
}
