/// <summary>
/// Depot slot that takes a dragged item and asks the server to move it here (into the store of the shown page).
/// </summary>
public class DepotGrid : ItemGrid, IClick
{
    public void Click(TempBagItem tempItem)
    {
        UserItem currentItem = tempItem.Item;
        // Dropping onto a masked item (the carried one) cancels the drag without a request.
        bool cancel = Item != null && Item.IsMask;
        tempItem.Hide();
        currentItem.OverOperate();
        if (cancel) return;

        HttpManager.PostWithResp(GameConfig.ItemMove, new View.VItemMove(currentItem._UserItem.id, Pos, tempItem.Num, AtWhere), resp =>
        {
            if (resp.code == Code.success)
            {
                // A move inside the depot refreshes the depot only (2), one from the bag both panels (0).
                EventManager.Instance.QueueEvent(new CompareItem(currentItem.Grid.AtWhere == View.ItemStatus.Bag ? 0 : 2));
            }
            else
            {
                TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
            }
        });
    }
}
