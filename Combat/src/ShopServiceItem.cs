/*
 * Fills a tile for a real-money service from a MallService, with the price shown in dollars and a
 * hover text of name and description.
 */
using View;
using Steamworks;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ShopServiceItem : ShopItem
{
    public MallService MallService { get; private set; }

    public void SetData(MallService mallService)
    {
        MallService = mallService;

        Name.text = mallService.name;

        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_MALL_SERVICE, mallService.id.ToString(), icon);

        // The price is stored in hundredths: 499 becomes 4.99 and shows as "$ 4.99", and the
        // invariant culture keeps a dot as the separator.
        float p = (float)mallService.price / 100;
        moneyNum.text = "$ " + p.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

        SetEnter();
    }

    public override string SetEnter()
    {
        StringBuilder builder = new StringBuilder(10);
        builder.AppendFormat("<size=25><color={0}>{1}</color></size>\n", "#FFB32BFF", MallService.name);
        builder.AppendFormat("<color={0}>{1}</color>", "#9F9F9FFF", MallService.desc);
        return builder.ToString();
    }
}
