/// <summary>
/// Depot slot (a drop target like BagGrid). Dropping into the depot comes with a later issue.
/// </summary>
public class DepotGrid : ItemGrid, IClick
{
    public void Click(TempBagItem tempItem)
    {
    }
}
