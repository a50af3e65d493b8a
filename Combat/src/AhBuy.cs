/*
 * Runs the auction house buy panel. It reads the filters (name, category, quantity and price
 * ranges), posts a paged query, and fills the list with pooled BuyItem rows. Rows report clicks
 * through AhBuyEvent, and CurrentBuy holds at most one chosen row. Buy posts a purchase for that
 * row and queries again. Every response first runs Delete, which returns all rows to the pool and
 * clears the selection, so any refresh drops the choice. currentPage and allPage drive the page
 * label and the arrow buttons through SetPage.
 */
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AhBuy : MonoBehaviour
{
    private AhUI ahUI;

    public Transform buyItem;
    public Transform parent;

    public InputField nameInput;
    public Button search;
    public Button reset;
    public Dropdown typeDown;
    public InputField numLower;
    public InputField numUpper;
    public InputField priceLower;
    public InputField priceUpper;

    public Button left;
    public Text page;
    public Button right;

    public Button buy;

    public Transform tips;
    public Toggle tipToggle;

    public BuyItem CurrentBuy { get; private set; }
    private List<BuyItem> buyItems = new List<BuyItem>();

    /// <summary>
    /// Pages are numbered from 1. allPage takes the server's totalPage and falls back to 1 when a
    /// search finds nothing or the filters are reset.
    /// </summary>
    private int currentPage = 1;
    private int allPage = 1;

    private void Awake()
    {
        ahUI = Singleton<UIManager>.Instance.Get<AhUI>();

        // The toggle scales the tips panel in or out over 0.2 seconds. Turning it off also removes
        // the UI tip that Start adds on the first open.
        tipToggle.onValueChanged.AddListener(isOpen =>
        {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);

            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });

        search.onClick.AddListener(Search);
        reset.onClick.AddListener(ReSet);

        left.onClick.AddListener(Left);
        right.onClick.AddListener(Right);

        buy.onClick.AddListener(Buy);
        AddDropDown();
        // BuyClick receives the AhBuyEvent that BuyItem.OnPointerClick queues when a row is
        // left-clicked.
        Singleton<EventManager>.Instance.AddListener<AhBuyEvent>(BuyClick, true);
    }

    void Start()
    {
        // The flag stored under "AhBuyFirst" opens the tips once and is then saved as false, so
        // later opens skip this.
        UIFirstData first = GameManager.Instance.ReadData<UIFirstData>("AhBuyFirst");
        if (first.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData<UIFirstData>("AhBuyFirst", new UIFirstData(false));
        }
    }

    /// <summary>
    /// Option 0 is "all", followed by each Category except special, in enum order. PostPage casts
    /// the chosen index straight to View.Category, so option n must stand for the category whose
    /// value is n.
    /// </summary>
    public void AddDropDown()
    {
        typeDown.ClearOptions();

        Dropdown.OptionData option = new Dropdown.OptionData
        {
            text = Localizer.GetText("GLOBAL_ITEM_ALL"),
        };
        typeDown.options.Add(option);
        Dropdown.OptionData allOption = option;

        var values = Enum.GetValues(typeof(View.Category));
        foreach (View.Category item in values)
        {
            if (item == View.Category.special)
            {
                continue;
            }

            option = new Dropdown.OptionData
            {
                text = Localizer.GetText("GLOBAL_ITEM_" + item.ToString().ToUpper()),
            };
            typeDown.options.Add(option);
        }
        // The value stays at 0 after the rebuild, so the caption is set to the "all" text by hand.
        typeDown.captionText.text = allOption.text;
    }

    /// <summary>
    /// Builds the query from currentPage and the filters. An empty or non-numeric range field makes
    /// TryParse write 0 into it. Category is left unset while "all" (index 0) is chosen.
    /// </summary>
    public void PostPage()
    {
        View.VAuctinQuery data = new View.VAuctinQuery(currentPage);
        if (typeDown.value > 0)
        {
            data.category = (View.Category)typeDown.value;
        }
        Int32.TryParse(numLower.text, out data.minNum);
        Int32.TryParse(numUpper.text, out data.maxNum);
        int.TryParse(priceLower.text, out data.minVal);
        int.TryParse(priceUpper.text, out data.maxVal);
        data.name = nameInput.text;

        HttpManager.PostWithResp<View.VPage<View.VAuction>>(GameConfig.AuctionQuery, data, (Response<View.VPage<View.VAuction>> resp) =>
         {
             // Runs for every response code, so the list is emptied even when the query fails or
             // the auction is closed.
             Delete();
             switch (resp.code)
             {
                 case Code.success:
                     View.VPage<View.VAuction> page = resp.content;
                     if (page.totalPage == 0) //搜索结果为空
                     {
                         Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NORESULT"));
                         currentPage = allPage = 1;
                         SetPage();
                         return;
                     }
                     allPage = page.totalPage;
                     // A page gone with its last listing is fetched again as the new last page.
                     if (currentPage > allPage)
                     {
                         // For example, on page 3 of 3, buying the last listing there makes
                         // totalPage 2. currentPage becomes 2 and the query runs again.
                         currentPage = allPage;
                         PostPage();
                         return;
                     }
                     SetPage();
                     for (int i = 0; i < page.data.Count; i++)
                     {
                         View.VAuction item = page.data[i];
                         // Rows come from the shared village pool, and BuyItem.Delete returns them
                         // to it.
                         Transform buyItemT = Life.VillageController.Pool.Spawn(buyItem, parent);
                         BuyItem itemC = buyItemT.GetComponent<BuyItem>();
                         itemC.SetData(item);
                         buyItems.Add(itemC);
                     }
                     break;

                 case Code.auction_closed:
                     Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                     break;

                 default:
                     Debug.Log("拍卖行查询==" + resp.code);
                     break;
             }
         });
    }

    /// <summary>
    /// For example, 2/5 enables both arrows, 1/5 enables only the right one, and 5/5 only the left
    /// one. allPage == 1 is checked first, so a single page disables both arrows.
    /// </summary>
    public void SetPage()
    {
        page.text = string.Format("{0}/{1}", currentPage, allPage);
        if (allPage == 1)
        {
            left.interactable = false;
            right.interactable = false;
        }
        else if (currentPage == 1)
        {
            left.interactable = false;
            right.interactable = true;
        }
        else if (currentPage == allPage)
        {
            left.interactable = true;
            right.interactable = false;
        }
        else
        {
            left.interactable = true;
            right.interactable = true;
        }
    }

    /// <summary>
    /// There is no bounds check here. The arrows rely on SetPage having disabled the button at
    /// either end.
    /// </summary>
    public void Left()
    {
        currentPage--;
        PostPage();
    }

    public void Right()
    {
        currentPage++;
        PostPage();
    }

    public void Search()
    {
        currentPage = 1;
        PostPage();
    }

    /// <summary>
    /// Clears the filters and the list without sending a query. The list stays empty until Search
    /// or an arrow is used.
    /// </summary>
    public void ReSet()
    {
        typeDown.value = 0;
        nameInput.text = string.Empty;
        numLower.text = string.Empty;
        numUpper.text = string.Empty;
        priceLower.text = string.Empty;
        priceUpper.text = string.Empty;
        Delete();
        currentPage = allPage = 1;
        SetPage();
    }

    /// <summary>
    /// A first click selects the row, and clicking the same row again deselects it. Clicking
    /// another row moves the highlight, so at most one row has IsChoose set.
    /// </summary>
    public void BuyClick(AhBuyEvent ahClick)
    {
        BuyItem buy = ahClick.Buy;
        if (CurrentBuy == null)
        {
            CurrentBuy = buy;
            buy.IsChoose = true;
        }
        else if (CurrentBuy == buy)
        {
            buy.IsChoose = false;
            CurrentBuy = null;
        }
        else
        {
            CurrentBuy.IsChoose = false;
            CurrentBuy = buy;
            buy.IsChoose = true;
        }
    }

    public void Buy()
    {
        if (CurrentBuy == null)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_CHOOSEBUY"));
            return;
        }

        // The purchase is identified only by the chosen listing's auction id.
        HttpManager.PostWithResp(GameConfig.AuctionPurchase, new View.VId(CurrentBuy.Data.id), (Response resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    //购买后重新刷新界面
                    PostPage();
                    // After a purchase, the page is queried again and the player's info is
                    // refreshed.
                    Singleton<Life.VillageController>.Instance.GetUserInfo();
                    break;

                case Code.id_not_exist:
                    // The listing no longer exists, so the page is queried again to drop it, and
                    // the note is formatted with the localized item word.
                    PostPage();
                    string s = string.Format(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()), Localizer.GetText("GLOBAL_CODEFORMAT_ITEM"));
                    Singleton<TipsManager>.Instance.ShowNote(s);
                    break;

                case Code.lack_of_gold:
                case Code.auction_not_self:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    break;

                case Code.auction_closed:
                    Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("GLOBAL_TIP_AHCLOSE"),
                        ahUI.Close, ahUI.Close);
                    break;

                default:
                    Debug.Log("拍卖行购买==" + resp.code);
                    break;
            }
        });
    }

    public void Delete()
    {
        for (int i = 0; i < buyItems.Count; i++)
        {
            buyItems[i].Delete();
        }
        buyItems.Clear();
        CurrentBuy = null;
    }

    public void OnDisable()
    {
        tipToggle.isOn = false;
        // ReSet already calls Delete, so this second Delete runs on an empty list and only clears
        // CurrentBuy again.
        ReSet();
        Delete();
    }
}
