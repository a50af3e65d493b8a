/*
 * Draws one row of the buy list from a VAuction: count, unit price, total, name and icon. A left
 * click queues an AhBuyEvent so that AhBuy decides the selection, and the icon's ShowAhItem gets
 * the tooltip text. Delete clears the highlight and returns the row to the village pool.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuyItem : MonoBehaviour, IPointerClickHandler
{
    public RawImage icon;
    public Text num;
    public Text Name;
    public Text one;
    public Text all;
    public Image choose;

    public View.VAuction Data { get; private set; }
    public View.VItem Info { get; private set; }
    /// <summary>
    /// Selection is stored only as whether the choose image is enabled.
    /// </summary>
    public bool IsChoose
    {
        get
        {
            return choose.enabled;
        }
        set
        {
            choose.enabled = value;
        }
    }

    public void Start()
    {
    }

    public void SetData(View.VAuction data)
    {
        Data = data;
        num.text = data.num.ToString();
        one.text = Localizer.GetText("PANEL_AH_ONE") + data.val;
        // The total is the unit price times the count. For example, 25 each for 4 items shows 100.
        all.text = Localizer.GetText("PANEL_AH_ALL") + data.val * data.num;
        Info = GameManager.Instance.GetItem(data.itemId);
        Name.text = Info.name;
        // The icon arrives through the callback, so it is set after SetData returns.
        Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, texture =>
        {
            icon.texture = texture;
        });
        icon.GetComponent<ShowAhItem>().SetData(ParseMessage.ParseItemInfo(Info));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Singleton<EventManager>.Instance.QueueEvent(new AhBuyEvent(this));
        }
    }

    public void Delete()
    {
        if (IsChoose)
        {
            // The highlight is cleared before pooling, so a reused row starts unselected.
            IsChoose = false;
        }
        Life.VillageController.Pool.Despawn(transform, Life.VillageController.Pool.group);
    }
}
