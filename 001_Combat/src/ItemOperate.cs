/// <summary>
/// Item info panel (split, uses, sources with links). Its behaviour comes with a later issue.
/// </summary>
public class ItemOperate : BaseUI
{
    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void LinkRat()
    {
    }

    public void LinkWeapon()
    {
    }

    public void LinkArmor()
    {
    }

    public void LinkDrug()
    {
    }

    public void LinkDecoration()
    {
    }

    public void LinkLab()
    {
    }

    public void LinkShop()
    {
    }

    public void LinkPoint(int checkpointId)
    {
    }
}
