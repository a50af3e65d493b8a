using UnityEngine.UI;

/// <summary>
/// Item info panel, opened by a right click on a bag or depot item: split the stack, what the item is used for and
/// where it comes from, with links to those panels.
/// </summary>
public class ItemOperate : BaseUI
{
    public ItemSplit itemSplit;
    public ItemUse itemUse;
    public ItemGet itemGet;
    public Button close;

    private void Awake()
    {
        // Starts active to hear right clicks, then hides until one comes.
        EventManager.Instance.AddListener<OperateItem>(Show, true);
        close.onClick.AddListener(Close);
        Close();
    }

    public void Show(OperateItem operate)
    {
        gameObject.SetActive(true);
        // A single item can't be split: both parts must keep one.
        itemSplit.gameObject.SetActive(operate.Item.Num > 1);
        itemSplit.SetData(operate.Item);
        itemUse.SetData(operate.Item);
        itemGet.SetData(operate.Item);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes this panel and the storage panels, before a link opens another panel.
    /// </summary>
    private VillageUI Leave()
    {
        Close();
        VillageUI village = VillageUI.Instance;
        village.depotUI.Close();
        village.ahUI.Close();
        village.bagUI.Close();
        return village;
    }

    private MarketUI Market()
    {
        VillageUI village = Leave();
        village.OpenMarket();
        return village.marketUI;
    }

    public void LinkRat()
    {
        Leave().OpenClooect();
    }

    public void LinkWeapon()
    {
        Market().OpenWeapon();
    }

    public void LinkArmor()
    {
        Market().OpenArmor();
    }

    public void LinkDrug()
    {
        Market().OpenDrug();
    }

    public void LinkDecoration()
    {
        Market().OpenDecoration();
    }

    public void LinkLab()
    {
        Leave().OpenLab();
    }

    public void LinkShop()
    {
        Leave().OpenShop();
    }

    /// <summary>
    /// The world map, with the checkpoint as the current one.
    /// </summary>
    public void LinkPoint(int checkpointId)
    {
        Leave();
        GameManager.Instance.PointId = checkpointId;
        UIProgress.Instance.LoadScene("Map");
    }
}
