/*
 * Runs the auction house sell panel. It shows the player's own listings in GridNum pooled slots,
 * lets an item dropped on ToSell be priced and listed, and lets a chosen listing be withdrawn.
 * Listing an item goes ToSell → AhOnEvent → SetOn, which fetches the guide price and fee ratios;
 * InputListen then recomputes the fees as the price is typed, and On validates the price and posts
 * it. ReSetSell clears the form and restores the default ratios. OnEnable reloads the listings
 * each time the panel is shown.
 */
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AhSell : MonoBehaviour
{
    private AhUI ahUI;

    public Transform sellItem;
    public Transform parent;

    public Text Name;
    public ToSell toSell;
    public Text num;
    public InputField priceInput;
    public Text suggest;
    public Text commission;
    public Text ensure;
    public Button on;
    public Button cancel;

    public Transform tips;
    public Toggle tipToggle;

    /// <summary>
    /// currentNum is the stack size of the item being listed, and it multiplies both fees.
    /// </summary>
    private int currentNum;
    private int suggestPrice;

    public SellItem CurrentSell { get; private set; }
    public UserItem CurrentItem { get; private set; }
    /// <summary>
    /// Set from outside this class. PostSell spawns this many slots on each successful load.
    /// </summary>
    public int GridNum { get; set; }

    private List<SellItem> sellItems = new List<SellItem>();
    /// <summary>
    /// Default ratios, replaced by server values in SetOn and restored by ReSetSell.
    /// </summary>
    private float chargeRatio = 0.2f;
    private float depositRatio = 0.05f;

    private void Awake()
    {
        ahUI = Singleton<UIManager>.Instance.Get<AhUI>();

        //拍卖行
        on.onClick.AddListener(On);
        cancel.onClick.AddListener(Cancel);
        priceInput.onValueChanged.AddListener(InputListen);
        tipToggle.onValueChanged.AddListener(isOpen =>
        {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);

            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });
        Singleton<EventManager>.Instance.AddListener<AhOnEvent>(SetOn, true);

        Singleton<EventManager>.Instance.AddListener<AhSellEvent>(SellClick, true);
        // Closing the bag clears the listing form. See CloseEvent.
        Singleton<EventManager>.Instance.AddListener<CloseEvent>(this.CloseEvent, true);
        // ToSell raises AhSetEvent when the player clicks the staged item back out.
        Singleton<EventManager>.Instance.AddListener<AhSetEvent>((AhSetEvent e) => { ReSetSell(); }, true);
    }

    public void Start()
    {
        UIFirstData first = GameManager.Instance.ReadData<UIFirstData>("AhSellFirst");
        if (first.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData<UIFirstData>("AhSellFirst", new UIFirstData(false));
        }
    }

    private void OnEnable()
    {
        PostSell();
    }

    public void PostSell()
    {
        HttpManager.PostWithResp<List<View.VAuction>>(GameConfig.AuctionQueryOn, null, (Response<List<View.VAuction>> resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    // Delete runs only on success, so after an error the old slots stay on screen.
                    Delete();
                    //生成n个格子
                    for (int i = 0; i < GridNum; i++)
                    {
                        Transform sellItemT = Life.VillageController.Pool.Spawn(sellItem, parent);
                        sellItems.Add(sellItemT.GetComponent<SellItem>());
                    }
                    List<View.VAuction> data = resp.content;
                    if (data == null || data.Count == 0)
                    {
                        return;
                    }
                    for (int i = 0; i < data.Count; i++)
                    {
                        // Listing i fills slot i, so the server's list must not be longer than
                        // GridNum.
                        sellItems[i].SetData(data[i]);
                    }
                    break;

                case Code.auction_closed:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;

                default:
                    Debug.Log("拍卖行出售==" + resp.code);
                    break;
            }
        });
    }

    public void Delete()
    {
        for (int i = 0; i < sellItems.Count; i++)
        {
            sellItems[i].Delete();
        }
        sellItems.Clear();
        CurrentSell = null;
    }

    /// <summary>
    /// Fees are the ratio times the price times the count, rounded up. For example, guide price
    /// 100, 3 items, charge 0.2 and deposit 0.05 give a commission of 60 and a deposit of 15. A VIP
    /// pays no commission.
    /// </summary>
    public void SetOn(AhOnEvent onEvent)
    {
        CurrentItem = onEvent.Item;
        currentNum = CurrentItem.Num;
        Name.text = CurrentItem.Info.name;
        num.text = currentNum.ToString();
        HttpManager.Get<View.VAuctionInfo>(GameConfig.AuctionGetInfo, new View.VId(CurrentItem._UserItem.itemId), (View.VAuctionInfo info) =>
        {
            suggestPrice = info.guideGold;
            if (Singleton<Life.VillageController>.Instance.IsVip)
            {
                chargeRatio = 0;
            }
            else
            {
                chargeRatio = info.chargeRatio;
            }
            depositRatio = info.depositRatio;
            suggest.text = suggestPrice.ToString();
            // Setting the text also fires InputListen, which recomputes the same fees from the
            // same numbers.
            priceInput.text = suggestPrice.ToString();
            commission.text = Mathf.CeilToInt(chargeRatio * suggestPrice * currentNum).ToString();
            ensure.text = Mathf.CeilToInt(depositRatio * suggestPrice * currentNum).ToString();
        }, true);
    }

    public void On()
    {
        if (CurrentItem == null)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_PUTSELL"));
            return;
        }

        int unitPrice = 0;
        Int32.TryParse(priceInput.text, out unitPrice);
        if (unitPrice == 0)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_INPUTPRICE"));
            return;
        }

        // The price must be within 20% of the guide price, and the bounds are truncated. For
        // example, guide price 100 allows 80 to 120, and guide price 13 allows 10 (from 10.4) to
        // 15 (from 15.6).
        int min = (int)(suggestPrice * 0.8f);
        int max = (int)(suggestPrice * 1.2f);
        if (unitPrice < min || unitPrice > max)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_OUT20"));
            return;
        }

        // The panel counts as full when no slot is free. With no slots spawned at all, isFull
        // stays true.
        bool isFull = true;
        for (int i = 0; i < sellItems.Count; i++)
        {
            if (sellItems[i].IsHave == false)
            {
                isFull = false;
                break;
            }
        }
        if (isFull)
        {
            // Only the second callback is given, and it sends the player to the shop through
            // LinkShop.
            Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("GLOBAL_TIP_AHGRIDFULL"), null, LinkShop);
            return;
        }

        HttpManager.PostWithResp(GameConfig.AuctionOn, new View.VAuctionOn(CurrentItem._UserItem.id, unitPrice), (Response resp) =>
        {
            Debug.Log("拍卖行上架返回码===" + resp.code);
            switch (resp.code)
            {
                case Code.success:
                    // On success: remove the item from the bag, clear the staging slot and the
                    // form, reload the listings, and refresh the player's info.
                    CurrentItem.Delete();
                    toSell.ReSet();
                    ReSetSell();
                    PostSell();
                    Singleton<Life.VillageController>.Instance.GetUserInfo();
                    break;

                case Code.auction_closed:
                case Code.lack_of_gold:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;

                case Code.lack_of_auction:
                    // The server reports no free auction slot, so the same prompt as the local
                    // full check is shown.
                    Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("GLOBAL_TIP_AHGRIDFULL"), null, LinkShop);
                    break;

                default:
                    Debug.Log("拍卖行上架==" + resp.code);
                    break;
            }
        });
    }

    /// <summary>
    /// Same toggle rule as AhBuy.BuyClick: a click selects, a second click on the same slot
    /// deselects, and a click on another slot moves the highlight.
    /// </summary>
    public void SellClick(AhSellEvent ahClick)
    {
        SellItem sale = ahClick.Sell;
        if (CurrentSell == null)
        {
            CurrentSell = sale;
            sale.IsChoose = true;
        }
        else if (CurrentSell == sale)
        {
            sale.IsChoose = false;
            CurrentSell = null;
        }
        else
        {
            CurrentSell.IsChoose = false;
            CurrentSell = sale;
            sale.IsChoose = true;
        }
    }

    public void Cancel()
    {
        if (CurrentSell == null)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_CHOOSEOFF"));
            return;
        }

        HttpManager.PostWithResp(GameConfig.AuctionOff, new View.VId(CurrentSell.Data.id), (Response resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    Singleton<Life.VillageController>.Instance.GetUserInfo();
                    break;

                case Code.id_not_exist:
                    string s = string.Format(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()), Localizer.GetText("GLOBAL_CODEFORMAT_ITEM"));
                    Singleton<TipsManager>.Instance.ShowNote(s);
                    break;

                case Code.auction_closed:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;

                default:
                    Debug.Log("拍卖行下架==" + resp.code);
                    break;
            }
            // Reloads after every outcome. On success this also clears CurrentSell through Delete.
            PostSell();
        });
    }

    /// <summary>
    /// Recomputes the fees as the price is typed. Empty or non-numeric input counts as 0, so both
    /// fees show 0.
    /// </summary>
    public void InputListen(string value)
    {
        int unitPrice = 0;
        Int32.TryParse(value, out unitPrice);
        commission.text = Mathf.CeilToInt(chargeRatio * unitPrice * currentNum).ToString();
        ensure.text = Mathf.CeilToInt(depositRatio * unitPrice * currentNum).ToString();
    }

    public void CloseEvent(CloseEvent closeEvent)
    {
        // Ignored while this panel is hidden, so closing the bag elsewhere has no effect here.
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (closeEvent.UI == Singleton<VillageUI>.Instance.bagUI)
        {
            toSell.ReSet();
            ReSetSell();
        }
    }

    private void OnDisable()
    {
        // Turning the toggle off removes the tip. The staged item is then released before the form
        // and the slots are cleared.
        tipToggle.isOn = false;
        toSell.ReSet();
        ReSetSell();
        Delete();
    }

    public void ReSetSell()
    {
        CurrentItem = null;
        currentNum = 0;
        Name.text = string.Empty;
        num.text = string.Empty;
        priceInput.text = string.Empty;
        suggestPrice = 0;
        chargeRatio = 0.2f;
        depositRatio = 0.05f;
        suggest.text = string.Empty;
        commission.text = string.Empty;
        ensure.text = string.Empty;
    }

    /// <summary>
    /// Closes the auction UI and the bag before opening the shop.
    /// </summary>
    public void LinkShop()
    {
        ahUI.Close();
        Singleton<VillageUI>.Instance.bagUI.Close();
        Singleton<VillageUI>.Instance.OpenShop();
    }
}
