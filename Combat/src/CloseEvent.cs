/// <summary>
/// Game event that names the BaseUI it concerns, fixed at construction.
/// </summary>
public class CloseEvent : GameEvent
{
    public CloseEvent(BaseUI UI)
    {
        this.UI = UI;
    }
    public BaseUI UI { get; private set; }
}
