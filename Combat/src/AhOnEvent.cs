/// <summary>
/// Game event carrying a UserItem, set once at construction and read-only afterwards.
/// </summary>
public class AhOnEvent : GameEvent
{
    public AhOnEvent(UserItem Item)
    {
        this.Item = Item;
    }
    public UserItem Item { get; private set; }
}
