/*
 * Draws one slot of the player's own listings. A mask image marks the slot as empty: SetData fills
 * the slot and hides the mask, and Delete shows the mask again before pooling. Only filled slots
 * accept clicks, which queue an AhSellEvent for AhSell to handle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SellItem : MonoBehaviour, IPointerClickHandler
{
    public RawImage icon;
    public Text num;
    public Text Name;
    public Text one;
    public Text all;
    public Image choose;
    public Image mask;

    public View.VAuction Data { get; private set; }
    public View.VItem Info { get; private set; }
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
    /// <summary>
    /// A slot holds a listing exactly when its mask is hidden. AhSell.On uses this to find a free
    /// slot.
    /// </summary>
    public bool IsHave
    {
        get
        {
            return !mask.enabled;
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
        all.text = Localizer.GetText("PANEL_AH_ALL") + data.val * data.num;
        Info = GameManager.Instance.GetItem(data.itemId);
        Name.text = Info.name;
        Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, texture =>
        {
            icon.texture = texture;
        });

        // Hiding the mask marks the slot as filled.
        mask.enabled = false;
        icon.GetComponent<ShowAhItem>().SetData(ParseMessage.ParseItemInfo(Info));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Empty slots ignore clicks, so they can never become CurrentSell.
        if (IsHave == false)
        {
            return;
        }
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Singleton<EventManager>.Instance.QueueEvent(new AhSellEvent(this));
        }
    }

    public void Delete()
    {
        if (IsChoose)
        {
            IsChoose = false;
        }
        // The mask is shown again so the slot counts as empty when the pool reuses it.
        mask.enabled = true;
        Life.VillageController.Pool.Despawn(transform, Life.VillageController.Pool.group);
    }
}
