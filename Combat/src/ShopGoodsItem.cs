/*
 * Fills a goods tile from a MallItem and gates its buy button on the player's standing. SetData
 * resolves the item definition by itemId, loads its icon asynchronously, and sets the name,
 * currency icon and price. SetReputation then shows the faction requirement for the shop tab. It
 * enables buying only when the player's standing in that faction reaches the threshold from
 * LimitPrestige. SetEnter gives the item's hover text, and ShopBatchBuy reads MallItem and Info
 * when this tile is bought.
 */
using View;
using Steamworks;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopGoodsItem : ShopItem
{
    public RawImage moneyIcon;
    public Transform reputationTr;
    public RawImage reIcon;
    public Text reNum;
    public MallItem MallItem { get; private set; }
    /// <summary>
    /// Item definition looked up by MallItem.itemId in SetData; it supplies the name, icon id and
    /// hover text.
    /// </summary>
    public VItem Info { get; private set; }

    public void SetData(MallItem mallItem, Tag type)
    {
        MallItem = mallItem;
        Info = GameManager.Instance.GetItem(mallItem.itemId);
        // The texture is assigned in the load callback, so it may be set after SetData has
        // returned.
        Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, delegate (Texture texture) {
            icon.texture = texture;
        });
        Name.text = Info.name;
        
        SetReputation(type);
        // The currency value's string forms the last part of the Resources path for the money
        // icon.
        moneyIcon.texture = Resources.Load<Texture>("Image/Money/" + mallItem.currency);
        moneyNum.text = mallItem.price.ToString();
    }

    public void SetReputation(Tag type)
    {
        // The row is shown by default and hidden only for Grocery; a tag not handled below leaves
        // the button state as it was.
        reputationTr.gameObject.SetActive(true);
        switch (type)
        {
            case Tag.Oran:
                reIcon.texture = Resources.Load<Texture>("Image/Race/Oran");
                string oranPrefix = string.Format(Localizer.GetText("PANEL_SHOP_NEED"), Localizer.GetText("GLOBAL_PRESTIGE_ORAN"));
                reNum.text = oranPrefix + Localizer.GetText("GLOBAL_PRESTIGELEVEL_" + MallItem.prestige.ToString().ToUpper());
                // Buying needs the player's Oran standing to be at least the threshold, e.g. a
                // Respect item needs 5000, so 4500 disables and greys the button.
                buy.interactable = Life.VillageController.Instance.UserInfo.oran >= LimitPrestige();
                buy.GetComponentInChildren<Text>().color = buy.interactable ? Color.white : Color.gray;
                break;
            case Tag.Zanty:
                reIcon.texture = Resources.Load<Texture>("Image/Race/Zanty");
                string zantyPrefix = string.Format(Localizer.GetText("PANEL_SHOP_NEED"), Localizer.GetText("GLOBAL_PRESTIGE_ZANTY"));
                reNum.text = zantyPrefix + Localizer.GetText("GLOBAL_PRESTIGELEVEL_" + MallItem.prestige.ToString().ToUpper());
                buy.interactable = Life.VillageController.Instance.UserInfo.zanty >= LimitPrestige();
                buy.GetComponentInChildren<Text>().color = buy.interactable ? Color.white : Color.gray;
                break;
            case Tag.Elf:
                reIcon.texture = Resources.Load<Texture>("Image/Race/Elf");
                string elfPrefix = string.Format(Localizer.GetText("PANEL_SHOP_NEED"), Localizer.GetText("GLOBAL_PRESTIGE_ELF"));
                reNum.text = elfPrefix + Localizer.GetText("GLOBAL_PRESTIGELEVEL_" + MallItem.prestige.ToString().ToUpper());
                buy.interactable = Life.VillageController.Instance.UserInfo.elf >= LimitPrestige(); ;
                buy.GetComponentInChildren<Text>().color = buy.interactable ? Color.white : Color.gray;
                break;
            case Tag.Crystal:
                // The Crystal tab uses the Parliament icon, label and standing value.
                reIcon.texture = Resources.Load<Texture>("Image/Race/Parliament");
                string parliamentPrefix = string.Format(Localizer.GetText("PANEL_SHOP_NEED"), Localizer.GetText("GLOBAL_PRESTIGE_PARLIAMENT"));
                reNum.text = parliamentPrefix + Localizer.GetText("GLOBAL_PRESTIGELEVEL_" + MallItem.prestige.ToString().ToUpper());
                buy.interactable = Life.VillageController.Instance.UserInfo.parliament >= LimitPrestige(); ;
                buy.GetComponentInChildren<Text>().color = buy.interactable ? Color.white : Color.gray;
                break;
            case Tag.Grocery:
                // Grocery items carry no reputation requirement, so the row hides and the button
                // is enabled.
                reputationTr.gameObject.SetActive(false);
                buy.interactable = true;
                buy.GetComponentInChildren<Text>().color = buy.interactable ? Color.white : Color.gray;
                break;
        }
    }

    public int LimitPrestige()
    {
        // Maps the item's required level to a minimum standing; any level not listed keeps 0,
        // which every standing of zero or more meets.
        int k = 0;
        switch (MallItem.prestige)
        {
            case PrestigeLevel.Apathy:
                k = 0;
                break;
            case PrestigeLevel.Amity:
                k = 2000;
                break;
            case PrestigeLevel.Respect:
                k = 5000;
                break;
            case PrestigeLevel.Esteem:
                k = 10000;
                break;
            default:
                break;
        }

        return k;
    }

    public override string SetEnter()
    {
        // Hover text comes from the shared item formatter.
        return ParseMessage.ParseItemInfo(Info);
    }
}
