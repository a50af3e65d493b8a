/*
 * Fills a fixed pool of AccessItem rows with the places an item can be obtained, taken from the
 * item's access data. SetData first clears every row, then walks the access types in order. Each
 * type claims the next row that GetItem reports as free and wires it to an ItemOperate link
 * method; the task type gets a row with no click. If the pool runs out, further entries are
 * silently dropped.
 */
using UnityEngine;
using View;

public class ItemGet : MonoBehaviour
{
    /// <summary>
    /// Fetched in Awake, so it is ready before any SetData call that builds link callbacks.
    /// </summary>
    private ItemOperate itemOperate;
    private UserItem currentItem;
    public AccessItem[] access;

    private void Awake()
    {
        itemOperate = UIManager.Instance.Get<ItemOperate>();
    }

    private void Start()
    {

    }

    public void SetData(UserItem item)
    {
        currentItem = item;
        // Rows are cleared before refilling, so entries from the previously shown item do not
        // linger.
        CloseGet();
        VItem vItem = currentItem.Info;
        // Items with no access data show no rows at all.
        if (vItem.access == null) return;
        for (int i = 0; i < vItem.access.types.Length; i++)
        {
            int type = vItem.access.types[i];
            // A checkpoint type adds one row per checkpoint id, so two cpIds produce two rows,
            // each linking to its own checkpoint.
            if (type == (int)Access.Checkpoint)
            {
                for (int j = 0; j < vItem.access.cpIds.Length; j++)
                {
                    // The id is declared inside the loop, so each lambda captures its own id
                    // rather than the last one.
                    int id = vItem.access.cpIds[j];
                    // The checkpoint's name becomes the row label.
                    Checkpoint cp = GameManager.Instance.GetCheckpoint(id);
                    AccessItem it = GetItem();
                    if (it != null)
                    {
                        it.SetData(cp.name, true, () => { itemOperate.LinkPoint(id); });
                    }
                }
            }
            else if (type == (int)Access.Farm)
            {
                AccessItem it = GetItem();
                if (it != null)
                {
                    it.SetData("农场", true, itemOperate.LinkRat);
                }
            }
            else if (type == (int)Access.Ore)
            {
                AccessItem it = GetItem();
                if (it != null)
                {
                    it.SetData("矿洞", true, itemOperate.LinkRat);
                }
            }
            else if (type == (int)Access.Fish)
            {
                AccessItem it = GetItem();
                if (it != null)
                {
                    it.SetData("渔场", true, itemOperate.LinkRat);
                }
            }
            else if (type == (int)Access.Shop)
            {
                AccessItem it = GetItem();
                if (it != null)
                {
                    it.SetData("商会", true, itemOperate.LinkShop);
                }
            }
            else if (type == (int)Access.Research)
            {
                AccessItem it = GetItem();
                if (it != null)
                {
                    it.SetData("研究所", true, itemOperate.LinkLab);
                }
            }
            else if (type == (int)Access.Task)
            {
                AccessItem it = GetItem();
                if (it != null)
                {
                    // This row is shown with no click action and without the link flag.
                    it.SetData("任务", false);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first row whose IsHave is false, scanning in array order, or null when every row
    /// is taken; callers skip the entry on null.
    /// </summary>
    public AccessItem GetItem()
    {
        for (int i = 0; i < access.Length; i++)
        {
            AccessItem ui = access[i];
            if (!ui.IsHave)
            {
                return ui;
            }
        }
        return null;
    }

    /// <summary>
    /// Calls ClearLink on every row so all of them can be reused.
    /// </summary>
    public void CloseGet()
    {
        for (int i = 0; i < access.Length; i++)
        {
            access[i].ClearLink();
        }
    }
}
