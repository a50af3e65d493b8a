/*
 * Keeps the bag's slot grid. InitGrids spawns count pooled BagGrid slots numbered 0 to count-1,
 * and each item from the server goes into the slot whose index equals its pos. GetItems loads all
 * bag items, and Sort asks the server to reorder them and then rebuilds every item. CompareItem
 * checks each slot against a fresh query and replaces only the slots whose data changed, while
 * DeleteGrid returns items and slots to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BagCommon : MonoBehaviour
{
    public Transform commonContent;
    public Transform bagGrid;
    public Transform bagItem;
    public Button sort;

    /// <summary>
    /// Slots are kept in index order so that bagGrids[i].Pos equals i, which AddItem relies on to
    /// find a slot by pos.
    /// </summary>
    List<BagGrid> bagGrids = new List<BagGrid> ();

    private void Awake ()
    {
        sort.onClick.AddListener (Sort);
    }

    private void Start ()
    {

    }

    public void InitGrids (int count)
    {
        // Old slots and their items go back to the pool first, so repeated calls do not stack
        // grids.
        DeleteGrid ();
        for (int i = 0; i < count; i++)
        {
            Transform gridTr = Life.VillageController.Pool.Spawn (bagGrid, commonContent);
            BagGrid grid = gridTr.GetComponent<BagGrid> ();
            grid.Pos = i;
            grid.AtWhere = View.ItemStatus.Bag;
            bagGrids.Add (grid);
        }
    }

    public void DeleteGrid ()
    {
        for (int i = 0; i < bagGrids.Count; i++)
        {
            var grid = bagGrids[i];
            if (grid.Item != null)
            {
                grid.Item.Delete ();
            }
            grid.Delete ();
        }
        bagGrids.Clear ();
    }

    public void GetItems ()
    {
        HttpManager.Post<List<View.VUserItem>> (GameConfig.ItemQuery, new View.VItemQuery (View.ItemStatus.Bag), (items) =>
        {
            items.ForEach ((item) => AddItem (item));
        });
    }

    public void AddItem (View.VUserItem data)
    {
        // data.pos indexes the list directly, so it must lie within 0 to count-1 from the last
        // InitGrids.
        BagGrid grid = bagGrids[data.pos];

        Transform itemTr = Life.VillageController.Pool.Spawn (bagItem, grid.transform);
        UserItem item = itemTr.GetComponent<UserItem> ();
        item.SetData (data, grid);
    }

    public void DeleteItem ()
    {
        // Items are found by searching the children of commonContent, not through the slot list.
        UserItem[] items = commonContent.GetComponentsInChildren<UserItem> ();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Delete ();
        }
    }

    public void Sort ()
    {
        HttpManager.Post<List<View.VUserItem>> (GameConfig.ItemOrderBag, new View.VToken (), (items) =>
        {
            // Every current item is removed before re-adding, so no item stays in its old slot
            // after the server has moved it.
            DeleteItem ();
            for (int i = 0; i < items.Count; i++)
            {
                AddItem (items[i]);
            }
        });

    }

    public void CompareItem ()
    {
        HttpManager.Post<List<View.VUserItem>> (GameConfig.ItemQuery, new View.VItemQuery (View.ItemStatus.Bag), (items) =>
        {
            // For each local slot, the server list is scanned for an entry with the same pos. Slot
            // 3 holding an item with no server entry at pos 3 is emptied, and a differing entry
            // replaces the local item.
            for (int i = 0; i < bagGrids.Count; i++)
            {
                BagGrid bagGrid = bagGrids[i];

                bool isExist = false;

                //遍历网络数据的格子和pos
                for (int j = 0; j < items.Count; j++)
                {
                    var webItem = items[j];
                    if (webItem.pos != bagGrid.Pos) continue;
                    isExist = true;

                    if (bagGrid.Item != null)
                    {
                        View.VUserItem localItem = bagGrid.Item._UserItem;

                        if (!IsSame (webItem, localItem))
                        {
                            bagGrid.Item.Delete ();
                            AddItem (webItem);
                        }
                    }
                    else
                    {
                        AddItem (webItem);
                    }
                    // Only the first server entry with a matching pos is used for a slot.
                    break;
                }

                if (!isExist && bagGrid.Item != null)
                {
                    bagGrid.Item.Delete ();
                }

            }
        });
    }

    /// <summary>
    /// Items match only when id, itemId, num and pos are all equal. The same item with num 4
    /// locally and 5 on the server gives false, so CompareItem replaces it.
    /// </summary>
    public bool IsSame (View.VUserItem webItem, View.VUserItem localItem)
    {
        if (webItem.id == localItem.id)
        {
            if (webItem.itemId == localItem.itemId)
            {
                if (webItem.num == localItem.num)
                {
                    if (webItem.pos == localItem.pos)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }

        return false;


    }
}
