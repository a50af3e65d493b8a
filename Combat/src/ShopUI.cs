/*
 * Runs the shop panel. Tab toggles choose a tag, and TypeChange clears the content area and
 * requests that tag's listings; the reply spawns goods, service or gift tiles from the pool. Tile
 * buy clicks arrive as ShopBuyEvent and go to the bulk-buy dialog, a Steam purchase request or a
 * direct gift purchase. Balances are redrawn on UserInfoEvent, and Steam authorizations are
 * forwarded to the server. Disabling the panel resets the tabs to the first and clears all tiles.
 */
using View;
using DG.Tweening;
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : BaseUI
{
    /// <summary>
    /// Bulk-buy dialog for goods tiles; ShopBuy activates it before SetShow so that its own Awake
    /// has run.
    /// </summary>
    public ShopBatchBuy batchBuy;
    public Text[] money;
    /// <summary>
    /// Tab i selects tag i + 1, matching the 1–7 range that TypeChange accepts.
    /// </summary>
    public Toggle[] types;
    /// <summary>
    /// Tile prefabs by kind: index 0 goods, 1 service, 2 gift.
    /// </summary>
    public Transform[] shopItem;
    public Transform content;
    public Button close;
    public Transform tips;
    public Toggle tipToggle;

    /// <summary>
    /// Holds the Steam callback created in Awake; it stays null when Steam is not initialized.
    /// </summary>
    protected Callback<MicroTxnAuthorizationResponse_t> m_MicroTxnAuthorizationResponse;

    // Counts tab changes, so a list that arrives after a later change adds no tiles.
    private int typeChanges;

    private void Awake()
    {
        close.onClick.AddListener(Close);
        tipToggle.onValueChanged.AddListener(delegate (bool isOpen) {
            // The tips panel scales open or shut over 0.2 seconds, and closing it also removes the
            // first-visit highlight added in Start.
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });
        for (int i = 0; i < types.Length; i++)
        {
            // A per-iteration copy, so each toggle's delegate keeps its own index rather than the
            // loop's final value.
            int typeIndex = i;
            types[i].onValueChanged.AddListener(delegate (bool isOpen) {
                // Only a toggle turning on in an active panel reloads, so the resets in OnDisable,
                // which run once activeSelf is already false, load nothing.
                if (isOpen && gameObject.activeSelf)
                {
                    TypeChange(typeIndex + 1);
                }
            });
        }
        Singleton<EventManager>.Instance.AddListener<UserInfoEvent>(SetMoney, true);
        Singleton<EventManager>.Instance.AddListener<ShopBuyEvent>(ShopBuy, true);

        //添加steam回调事件
        if (SteamManager.Initialized)
        {
            m_MicroTxnAuthorizationResponse = Callback<MicroTxnAuthorizationResponse_t>.Create(OnMicroTxnAuthorizationResponse);
        }
    }

    private void Start()
    {
        UIFirstData firstData = GameManager.Instance.ReadData<UIFirstData>("ShopFirst");
        // The first visit opens the tips panel and highlights its toggle; saving false keeps later
        // visits from repeating this.
        if (firstData.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData("ShopFirst", new UIFirstData(false));
        }
    }

    private void OnEnable()
    {
        Life.VillageController.Instance.GetUserInfo();
        // Each opening starts on the first tab, tag 1.
        TypeChange();
    }

    public void SetMoney(UserInfoEvent playerInfo)
    {
        // Events that arrive while the panel is hidden, or whose Type is not 0, are ignored.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if(playerInfo.Type != 0)
        {
            return;
        }
        //设置钱的数量
        UserInfo userInfo = playerInfo.UserInfo;
        money[0].text = userInfo.gold.ToString();
        money[1].text = userInfo.diamond.ToString();

        //查询两种货币数量
        HttpManager.Post<int>(GameConfig.ItemSum, new VId(Constants.heroID), delegate (int have) {
            money[2].text = have.ToString();
        });
        HttpManager.Post<int>(GameConfig.ItemSum, new VId(Constants.ratID), delegate (int have) {
            money[3].text = have.ToString();
        });
    }

    public void TypeChange(int type = 1)
    {
        // Out-of-range values fall back to the first tab, e.g. 0 and 9 both load tag 1.
        if(type < 1 || type > 7)
        {
            type = 1;
        }

        Tag typeTag = (Tag)type;
        // Clears the old tiles before the request; a response to an earlier request is dropped.
        typeChanges++;
        Delete();
        if(typeTag == Tag.Providence)
        {
            GetServeShop();
            return;
        }

        if (typeTag == Tag.Mystery)
        {
            GetGiftShop();
            return;
        }

        GetGoodsShop(typeTag);
    }

    public void GetGoodsShop(Tag type)
    {
        Dictionary<string, object> p = new Dictionary<string, object> { { "tag", type } };

        // The counter is copied now, and a tab change before the reply makes the copy stale, so
        // the reply adds nothing. For example, a request made at count 3 is dropped once a later
        // change has raised the counter to 4.
        int change = typeChanges;
        HttpManager.Post<List<MallItem>>(GameConfig.MallQuery, p, delegate (List<MallItem> results) {
            if (change != typeChanges) return;
            for (int i = 0; i < results.Count; i++)
            {
                Transform itemObj = Life.VillageController.Pool.Spawn(shopItem[0], content);
                ShopGoodsItem goodsItem = itemObj.GetComponent<ShopGoodsItem>();
                goodsItem.SetData(results[i], type);
            }
        });
    }

    public void GetServeShop()
    {
        Dictionary<string, object> p = new Dictionary<string, object> { { "tag", Tag.Providence } };

        int change = typeChanges;
        // Same stale-reply check as GetGoodsShop, spawning service tiles from prefab 1.
        HttpManager.Post<List<MallService>>(GameConfig.MallQuery, p, delegate (List<MallService> results) {
            if (change != typeChanges) return;
            for (int i = 0; i < results.Count; i++)
            {
                Transform itemObj = Life.VillageController.Pool.Spawn(shopItem[1], content);
                ShopServiceItem serviceItem = itemObj.GetComponent<ShopServiceItem>();
                serviceItem.SetData(results[i]);
            }
        });
    }

    public void GetGiftShop()
    {
        Dictionary<string, object> p = new Dictionary<string, object> { { "tag", Tag.Mystery } };

        int change = typeChanges;
        // Same check again, spawning gift tiles from prefab 2.
        HttpManager.Post<List<MallGift>>(GameConfig.MallQuery, p, delegate (List<MallGift> results) {
            if (change != typeChanges) return;
            for (int i = 0; i < results.Count; i++)
            {
                Transform itemObj = Life.VillageController.Pool.Spawn(shopItem[2], content);
                ShopGiftItem giftItem = itemObj.GetComponent<ShopGiftItem>();
                giftItem.SetData(results[i]);
            }
        });
    }

    public void ShopBuy(ShopBuyEvent buyEvent)
    {
        ShopItem shopItem = buyEvent.shopItem;
        // Tiles are matched by subtype, and a plain ShopItem matches no branch, so nothing
        // happens.
        if (shopItem is ShopGoodsItem)
        {
            batchBuy.gameObject.SetActive(true);
            batchBuy.SetShow(shopItem as ShopGoodsItem);
        }
        else if (shopItem is ShopServiceItem)
        {
            BuyService(shopItem as ShopServiceItem);
        }
        else if (shopItem is ShopGiftItem)
        {
            BuyGift(shopItem as ShopGiftItem);
        }
    }

    public void BuyService(ShopServiceItem shopService)
    {
        // Without Steam nothing is sent. With it, the server receives the service id and the
        // player's Steam ID, and the authorization result comes back through the callback
        // registered in Awake.
        if (SteamManager.Initialized)
        {
            Dictionary<string, object> p = new Dictionary<string, object> {
                { "id", shopService.MallService.id }, { "steamId", SteamUser.GetSteamID().ToString() }
            };
            HttpManager.Post(GameConfig.MallBuyService, p);
        }
    }

    public void BuyGift(ShopGiftItem shopGift)
    {
        MallGift mallGift = shopGift.MallGift;
        HttpManager.PostWithResp(GameConfig.MallBuyGift, new VId(mallGift.id), delegate (Response resp) {
            switch (resp.code)
            {
                case Code.success:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_BUYSUCCESS"));
                    // Reloads tab value 7 so the gift tiles redraw with current purchase counts,
                    // then refreshes the player's info.
                    TypeChange(7);
                    Life.VillageController.Instance.GetUserInfo();
                    break;
                case Code.lack_of_diamond:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_LACK_OF_DIAMOND"));
                    break;
                default:
                    Debug.Log("错误=" + resp.code);
                    break;
            }
        });
    }

    public void Delete()
    {
        // Every ShopItem found under the content area is despawned back to the pool.
        ShopItem[] items = content.GetComponentsInChildren<ShopItem>();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Delete();
        }
    }

    /// <summary>
    /// 购买回调
    /// </summary>
    private void OnMicroTxnAuthorizationResponse(MicroTxnAuthorizationResponse_t pCallback)
    {
        // The 64-bit order id is sent as a string along with the raw authorized flag.
        Dictionary<string, object> p = new Dictionary<string, object> {
            { "orderId", pCallback.m_ulOrderID.ToString() }, { "authorized", pCallback.m_bAuthorized }
        };
        // Any nonzero flag counts as authorized; the note is chosen now and shown only after the
        // server post completes.
        bool isSuccess = Convert.ToBoolean(pCallback.m_bAuthorized);
        string note = isSuccess ? Localizer.GetText("GLOBAL_TIP_STEAMSUCCESS") : Localizer.GetText("GLOBAL_TIP_STEAMCANCEL");
        HttpManager.Post(GameConfig.SteamFinalizeTxn, p, delegate () {
            Life.VillageController.Instance.GetUserInfo();
            Singleton<TipsManager>.Instance.ShowNote(note);
        });
    }

    private void OnDisable()
    {
        for (int i = 0; i < types.Length; i++)
        {
            // Turns the first tab back on for the next opening; this does not reload because the
            // panel is already inactive.
            types[i].isOn = i == 0;
        }
        Delete();
        tipToggle.isOn = false;
        Singleton<VillageUI>.Instance.OpenMask(false);
    }

    public void Close()
    {
        // Deactivating runs OnDisable, which resets the tabs and clears the tiles.
        gameObject.SetActive(false);
    }
}
