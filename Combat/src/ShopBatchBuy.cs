/*
 * Drives the quantity dialog for buying a goods tile in bulk. ShopUI activates it and calls
 * SetShow with the chosen tile. The minus button, plus button and text field then keep one count
 * clamped to 0–999 and write it back into the field. Sure posts the listing id and count to the
 * buy endpoint. On success it queues an award popup whose callback refreshes user info and hides
 * the dialog through Cancel.
 */
using View;
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopBatchBuy : MonoBehaviour
{
    private ShopUI shopUI;
    public ShopGoodsItem CurrentItem { get; private set; }
    public Text tip;
    public Button delete;
    public Button add;
    public InputField numInput;
    public Button cancel;
    public Button sure;

    private int buyNum;
    private string tipPre = "确认购买{0}吗？";

    private void Awake()
    {
        // The localized format replaces the default here, so SetShow must run after Awake; its {0}
        // slot takes the item name.
        tipPre = Localizer.GetText("PANEL_SHOP_SUREMOREBUY");
        delete.onClick.AddListener(Delete);
        add.onClick.AddListener(Add);
        numInput.onValueChanged.AddListener(InputListen);
        cancel.onClick.AddListener(Cancel);
        sure.onClick.AddListener(Sure);
    }

    private void Start()
    {
        
    }

    public void SetShow(ShopGoodsItem shopGoods)
    {
        CurrentItem = shopGoods;
        tip.text = string.Format(tipPre, CurrentItem.Info.name);
        // Each opening starts from one unit, whatever count was left from the previous item.
        buyNum = 1;
        numInput.text = buyNum.ToString();
    }

    public void Delete()
    {
        buyNum--;
        // Going below one stops at zero; Sure refuses zero with a prompt.
        if (buyNum <= 0)
        {
            buyNum = 0;
        }

        numInput.text = buyNum.ToString();
    }

    public void Add()
    {
        buyNum++;
        // Caps at 999, the same ceiling that InputListen enforces.
        if (buyNum >= 999)
        {
            buyNum = 999;
        }

        numInput.text = buyNum.ToString();
    }

    public void InputListen(string value)
    {
        // Text that does not parse as an integer leaves buyNum at 0, so an empty field reads as
        // zero; "1500" is clamped to 999 and written back.
        int.TryParse(value, out buyNum);
        if (buyNum <= 0)
        {
            buyNum = 0;
        }
        else if (buyNum >= 999)
        {
            buyNum = 999;
        }

        numInput.text = buyNum.ToString();
    }

    public void Cancel()
    {
        // Leaves the dialog with no current item until the next SetShow supplies one.
        CurrentItem = null;
        buyNum = 0;
        tip.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void Sure()
    {
        MallItem mallItem = CurrentItem.MallItem;
        // The request carries the mall listing id, while the award below uses the listing's
        // itemId, the item that is granted.
        RItem rItem = new RItem()
        {
            id = mallItem.id,
            num = buyNum
        };

        // A zero count is rejected locally before any request is sent.
        if (buyNum <= 0)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("PANEL_SHOP_INPUTNUM"));
            return;
        }

        HttpManager.PostWithResp(GameConfig.MallBuyItem, rItem, delegate (Response resp) {

            switch (resp.code)
            {
                case Code.success:
                    List<RItem> rItems = new List<RItem>();
                    RItem item = new RItem()
                    {
                        id = mallItem.itemId,
                        num = buyNum
                    };

                    rItems.Add(item);

                    Singleton<EventManager>.Instance.QueueEvent(new AwardEvent(0, rItems, null, null, null, delegate
                    {
                        Life.VillageController.Instance.GetUserInfo();
                        Cancel();
                    }));
                    break;
                case Code.lack_of_gold:
                    // Both shortage codes map to a localization key built from the code name, e.g.
                    // lack_of_gold gives "GLOBAL_CODE_LACK_OF_GOLD".
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;
                case Code.lack_of_num:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;
                default:
                    // Any other code is only logged, and the dialog stays open.
                    Debug.Log("错误=" + resp.code);
                    break;
            }
        });
    }
}
