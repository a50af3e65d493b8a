/// <summary>
/// Base of every message sent through EventManager.
/// </summary>
public class GameEvent
{
}
