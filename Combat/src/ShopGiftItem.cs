/*
 * Fills a gift-pack tile from a MallGift and keeps its countdown and purchase quota in view.
 * SetData sets the name, icon, price and per-player quota, and decides whether the pack is
 * time-limited. While it is, Update calls JudgeDate every frame to redraw the remaining time and
 * to return the tile to the pool once the formatter yields nothing. SetEnter supplies the hover
 * text listing the pack's contents.
 */
using View;
using Steamworks;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ShopGiftItem : ShopItem
{
    public Text quotaNum;
    public Text timeNum;
    public MallGift MallGift { get; private set; }
    /// <summary>
    /// Set by SetData; true only when the gift has a real start date.
    /// </summary>
    private bool isLimitTime = false;

    private void Update()
    {
        if(isLimitTime)
        {
            JudgeDate();
        }
    }

    public void SetData(MallGift mallGift)
    {
        MallGift = mallGift;

        Name.text = mallGift.name;

        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_MALL_GIFT, mallGift.id.ToString(), icon);
        moneyNum.text = mallGift.price.ToString();

        // A start date at DateTime.MinValue marks a gift with no time limit, so no countdown is
        // drawn.
        if (mallGift.startDate <= DateTime.MinValue)
        {
            timeNum.text = string.Empty;
            isLimitTime = false;
        }
        else
        {
            isLimitTime = true;
        }

        if (mallGift.restrict > 0)
        {
            // Shows remaining against total, e.g. restrict 5 with hasBuy 2 fills the format with 3
            // and 5; the button disables and greys once hasBuy reaches restrict.
            quotaNum.text = string.Format(Localizer.GetText("PANEL_SHOP_QUOTANUM"), mallGift.restrict - mallGift.hasBuy, mallGift.restrict);
            buy.interactable = mallGift.hasBuy < mallGift.restrict;
            buy.GetComponentInChildren<Text>().color = buy.interactable ? Color.white : Color.gray;
        }
        else
        {
            // A restrict of zero or less means no quota, so in this branch the button is enabled.
            quotaNum.text = string.Empty;
            buy.interactable = true;
            buy.GetComponentInChildren<Text>().color = Color.white;
        }
    }

    public void JudgeDate()
    {
        //判断时间线是否到了
        //限时时长 - 现在距离开始时间的时间段
        TimeSpan dateSpan = GameManager.Instance.ServerTime.AddHours(-8) - MallGift.startDate;
        TimeSpan timeSpan = new TimeSpan(MallGift.duration, 0, 0, 0);
        string showTime = ParseMessage.PraseTimeToSeconds(timeSpan - dateSpan);
        // An empty string from the formatter ends the offer, and Delete despawns this tile.
        if (!string.IsNullOrEmpty(showTime))
        {
            timeNum.text = showTime;
        }
        else
        {
            Delete();
        }
    }

    public override string SetEnter()
    {
        StringBuilder builder = new StringBuilder(10);
        builder.AppendFormat("<size=25><color={0}>{1}</color></size>\n", "#FFB32BFF", MallGift.name);
        builder.Append(Localizer.GetText("PANEL_SHOP_GIFTHAVE"));
        GiftContent giftContent = MallGift.content;
        // Each item line reads "name * count", with the name looked up by item id; box lines
        // follow only for counts above zero.
        if (giftContent.items != null && giftContent.items.Count > 0)
        {
            for (int i = 0; i < giftContent.items.Count; i++)
            {
                RItem item = giftContent.items[i];
                builder.AppendFormat("\n{0} * {1}", GameManager.Instance.GetItem(item.id).name, item.num);
            }
        }
        if (giftContent.normalBox > 0)
        {
            builder.AppendFormat("\n{0} * {1}", Localizer.GetText("GLOBAL_BOX_NORMAL"), giftContent.normalBox);
        }
        if (giftContent.middleBox > 0)
        {
            builder.AppendFormat("\n{0} * {1}", Localizer.GetText("GLOBAL_BOX_MIDDLE"), giftContent.middleBox);
        }
        if (giftContent.seniorBox > 0)
        {
            builder.AppendFormat("\n{0} * {1}", Localizer.GetText("GLOBAL_BOX_SENIOR"), giftContent.seniorBox);
        }
        return builder.ToString();
    }
}
