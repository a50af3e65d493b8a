/// <summary>
/// Loot box panel (holds the BoxItems and OpenBox). Loading the box counts comes with a later issue.
/// </summary>
public class BoxUI : BaseUI
{
    public void SetBox()
    {
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
