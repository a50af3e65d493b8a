/// <summary>
/// Queued by GameManager each time the server clock reaches a new minute.
/// </summary>
public class ServerTimeEvent : GameEvent
{
}
