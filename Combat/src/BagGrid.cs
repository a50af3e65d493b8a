/*
 * A bag slot that takes a held item. A click asks the server to move the held count of the item
 * into this slot's Pos, and on success queues a CompareItem event for the views to refresh. Known
 * error codes show a localized note, and others are logged.
 */
using UnityEngine;

public class BagGrid : ItemGrid, IClick
{
    public void Click (TempBagItem tempItem)
    {
        UserItem currentItem = tempItem.Item;
        // If this slot's item is masked, no request is sent: the held item is hidden and its
        // operation ended.
        if (this.Item != null && this.Item.IsMask)
        {
            tempItem.Hide ();
            currentItem.OverOperate ();
            return;
        }

        HttpManager.PostWithResp (GameConfig.ItemMove,
            new View.VItemMove (currentItem._UserItem.id, this.Pos, tempItem.Num, View.ItemStatus.Bag),
            (resp) =>
            {
                switch (resp.code)
                {
                    case Code.success:
                        // A move from the store or senior store queues CompareItem with 0, and any
                        // other move queues it with the Move op type.
                        if(currentItem.Grid.AtWhere == View.ItemStatus.Store || currentItem.Grid.AtWhere == View.ItemStatus.SeniorStore)
                        {
                            EventManager.Instance.QueueEvent (new CompareItem(0));
                        }
                        else
                        {
                            EventManager.Instance.QueueEvent (new CompareItem ((int)OpType.Move));
                        }
                        break;
                    case Code.num_overflow:
                        // The note key is built from the code name, e.g. num_overflow gives
                        // "GLOBAL_CODE_NUM_OVERFLOW".
                        TipsManager.Instance.ShowNote (Localizer.GetText ("GLOBAL_CODE_" + resp.code.ToString ().ToUpper ()));
                        break;
                    case Code.item_exist:
                        TipsManager.Instance.ShowNote (Localizer.GetText ("GLOBAL_CODE_" + resp.code.ToString ().ToUpper ()));
                        break;
                    default:
                        Debug.LogError ("错误返回=" + resp.code);
                        break;
                }
            });

        // Runs right after the request is sent, without waiting for the response.
        tempItem.Hide ();
        if (currentItem != null)
        {
            currentItem.OverOperate ();
        }

    }

}
