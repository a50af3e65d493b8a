/*
 * Shows one page of a 64-cell storage grid for either the common or the senior store, and fills
 * the cells from a server item query. A user-info event stores the page count of each store and
 * reloads the grid. A compare event asks the server for the current page again and replaces only
 * the cells whose item differs. Changing the store toggle goes back to page 0. Disabling the panel
 * resets the toggles, the page and the store, and clears the cells.
 */
using DG.Tweening;
using static Life.VillageController;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using View;

public class DepotUI : BaseUI
{
    public Toggle commonT;
    public Toggle higherT;
    public Transform content;
    public Transform depotItem;
    public Text pageT;
    public Button up;
    public Button down;
    public Button allIn;
    public Button sort;
    public Button close;

    public Transform tips;
    public Toggle tipToggle;

    /// <summary>
    /// Filled once by GetGrids from the children of content. Cell index i stands for server
    /// position 64 * currentPage + i; for example, cell 5 on page 2 is position 133.
    /// </summary>
    List<DepotGrid> allGrids = new List<DepotGrid>();    // 64
    private int currentPage = 0;
    private ItemStatus currentStatus = ItemStatus.Store;

    /// <summary>
    /// Page counts of each store, taken from UserInfo.store and seniorStore. They bound PageDown
    /// and are shown in the page label.
    /// </summary>
    private int allCommon = 0;
    private int allSenior = 0;

    private void Awake()
    {
        up.onClick.AddListener(PageUp);
        down.onClick.AddListener(PageDown);
        sort.onClick.AddListener(Sort);
        allIn.onClick.AddListener(AllIn);
        close.onClick.AddListener(Close);

        commonT.onValueChanged.AddListener(CommonOpen);
        higherT.onValueChanged.AddListener(HigherOpen);

        // Scales the tips panel open or shut over 0.2 seconds, and removes the UI tip marker when
        // the toggle is turned off.
        tipToggle.onValueChanged.AddListener(isOpen =>
        {
            tips.DOScale(isOpen ? 1f : 0, 0.2f);
            if (!isOpen)
            {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });

        Singleton<EventManager>.Instance.AddListener<UserInfoEvent>(SetDepot, true);
        Singleton<EventManager>.Instance.AddListener<CompareItem>(CompareItem, true);

        // Runs in Awake so that allGrids is filled before any event handler or toggle can load
        // items.
        GetGrids();
    }

    private void Start()
    {
        var first = GameManager.Instance.ReadData<UIFirstData>("DepotFirst");
        // Read from saved data. Once the tip has been shown, false is saved under the same key, so
        // it appears only on the first open.
        if (first.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData(  "DepotFirst", new UIFirstData(false));
        }
    }

    /// <summary>
    /// 设置仓库
    /// </summary>
    /// <param name="infoEvent"></param>
    public void SetDepot(UserInfoEvent infoEvent)
    {
        if (!gameObject.activeSelf) return;
        // Add and Change events are ignored. Only the other event types update the page counts and
        // reload the grid.
        if (infoEvent.Type == EventType.Add || infoEvent.Type == EventType.Change) return;

        UserInfo info = infoEvent.UserInfo;
        allCommon = info.store;
        allSenior = info.seniorStore;

        GetItems();
    }

    /// <summary>
    /// 生成物品
    /// </summary>
    public void GetItems()
    {
        // Clears the cells before the request, so items from the old page are gone before the new
        // ones arrive in the callback.
        Delete();
        HttpManager.Post<List<VUserItem>>(GameConfig.ItemQuery, new VItemQuery(currentStatus, currentPage), items =>
         {
             for (int i = 0; i < allGrids.Count; i++)
             {
                 var grid = allGrids[i];
                 // Pos and AtWhere are set again on every load, because CompareItem matches server
                 // positions against grid.Pos.
                 grid.Pos = 64 * currentPage + i;
                 grid.AtWhere = currentStatus;
             }

             for (int i = 0; i < items.Count; i++)
             {
                 var item = items[i];
                 // Skips items that are not on this page. For example, position 70 on page 0 gives
                 // 70 / 64 = 1, which is not 0.
                 if (item.pos / 64 != currentPage) continue;    // page not contain

                 AddItem(item);
             }

             pageT.text = $"{currentPage + 1}\n一一\n{(currentStatus == ItemStatus.Store ? allCommon : allSenior)}";
         });
    }

    /// <summary>
    /// 向指定格子增加实物
    /// </summary>
    /// <param name="data"></param>
    public void AddItem(VUserItem data)
    {
        // The remainder picks the cell on the page; position 133 goes to cell 5.
        DepotGrid grid = allGrids[data.pos % 64];

        Transform obj = Pool.Spawn(depotItem, grid.transform);
        UserItem item = obj.GetComponent<UserItem>();
        item.SetData(data, grid);
    }

    /// <summary>
    /// 删除全部物品
    /// </summary>
    public void Delete()
    {
        for (int i = 0; i < allGrids.Count; i++)
        {
            DepotGrid grid = allGrids[i];
            if (grid.Item != null)
            {
                grid.Item.Delete();
            }
        }
    }

    #region Operation
    /// <summary>
    /// 仓库向上翻页
    /// </summary>
    public void PageUp()
    {
        // Page 0 is the first page, so the user cannot go up from it.
        if (currentPage <= 0)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_TOBOTTOM"));
            return;
        }

        currentPage--;
        GetItems();
    }

    /// <summary>
    /// 仓库向下翻页
    /// </summary>
    public void PageDown()
    {
        int all = 0;
        if (currentStatus == ItemStatus.Store)
        {
            all = allCommon;
        }
        else
        {
            all = allSenior;
        }

        // The last page is all - 1. With all = 3, pages 0 to 2 exist, and on page 2 the check 2 >=
        // 2 shows the note. With all = 0, 0 >= -1 holds, so the page never moves.
        if (currentPage >= all - 1)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_TOBOTTOM"));
            return;
        }

        currentPage++;
        GetItems();
    }

    /// <summary>
    /// 整理当前仓库页
    /// </summary>
    public void Sort()
    {
        Debug.Log("整理仓库页：" + currentPage);
    }

    /// <summary>
    /// 一键存入
    /// </summary>
    public void AllIn()
    {
        Debug.Log("一键存入");
    }

    /// <summary>
    /// 获取所有格子
    /// </summary>
    public void GetGrids()
    {
        DepotGrid[] grids = content.GetComponentsInChildren<DepotGrid>();
        foreach (var item in grids)
        {
            allGrids.Add(item);
        }
    }


    /// <summary>
    /// 打开普仓UI（点击事件）
    /// </summary>
    public void CommonOpen(bool isOpen)
    {
        if (!isOpen) return;
        if (!gameObject.activeSelf) return;

        currentPage = 0;
        currentStatus = ItemStatus.Store;
        GetItems();
    }

    /// <summary>
    /// 打开高级仓库UI（点击事件）
    /// </summary>
    public void HigherOpen(bool isOpen)
    {
        if (!isOpen) return;
        if (!gameObject.activeSelf) return;
        // With no senior pages, the toggle goes back to common and a confirm dialog is shown whose
        // action is LinkShop.
        if (allSenior <= 0)
        {
            commonT.isOn = true;
            Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("GLOABL_TIP_NOHIGHER"),
                null, LinkShop);
            return;
        }

        currentPage = 0;
        currentStatus = ItemStatus.SeniorStore;
        GetItems();
    }

    /// <summary>
    /// 刷新物品（事件）
    /// </summary>
    public void CompareItem(CompareItem compare)
    {
        // Move operations are ignored here, as is any event that arrives while the panel is
        // hidden.
        if (!gameObject.activeSelf || compare.Type == (int)OpType.Move) return;

        // Unlike GetItems, this does not clear the cells or reset Pos. It reuses the existing
        // grid.Pos values, so unchanged cells keep their spawned items.
        HttpManager.Post<List<VUserItem>>(GameConfig.ItemQuery, new VItemQuery(currentStatus, currentPage), items =>
        {
            for (int i = 0; i < allGrids.Count; i++)
            {
                var grid = allGrids[i];

                var found = false;    // 服务器没有数据（格子为空）

                // 由服务器，遍历本地是否相同
                for (int j = 0; j < items.Count; j++)
                {
                    var web = items[j];
                    if (web.pos != grid.Pos) continue;

                    found = true;

                    if (grid.Item != null)
                    {
                        var local = grid.Item._UserItem;
                        // Items count as the same only if id, itemId, num and pos all match. Any
                        // difference deletes the item and spawns it again from the server data.
                        if (!IsSame(web, local))
                        {
                            grid.Item.Delete();
                            AddItem(web);
                        }
                    }
                    else
                    {
                        AddItem(web);
                    }
                    break;

                }

                // 没有相关数据就删除
                if (!found && grid.Item != null)
                {
                    grid.Item.Delete();
                }
            }
        });
    }

    /// <summary>
    /// 比较物品是否相同
    /// </summary>
    public bool IsSame(VUserItem webItem, VUserItem localItem)
    {
        if (webItem.id == localItem.id &&
            webItem.itemId == localItem.itemId &&
            webItem.num == localItem.num &&
            webItem.pos == localItem.pos)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获得更多高级仓库
    /// </summary>
    public void LinkShop()
    {
        // Closes this panel, then the bag and the village depot panels, and only then opens the
        // shop.
        Close();
        Singleton<VillageUI>.Instance.bagUI.Close();
        Singleton<VillageUI>.Instance.depotUI.Close();
        Singleton<VillageUI>.Instance.OpenShop();
    }
    #endregion

    private void OnDisable()
    {
        // Puts the toggles back to the common store so the next open starts on common page 0.
        commonT.isOn = true;
        higherT.isOn = false;
        tipToggle.isOn = false;

        currentPage = 0;
        currentStatus = ItemStatus.Store;

        Delete();

        // The village mask is closed only if the bag panel is not also open.
        if (!Singleton<VillageUI>.Instance.bagUI.gameObject.activeSelf)
        {
            Singleton<VillageUI>.Instance.OpenMask(false);
        }
    }

    /// <summary>
    /// 关闭简易仓库UI
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
