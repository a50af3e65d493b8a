/// <summary>
/// Sent when the hero details panel closes; type 0 asks the opening screen to show its main panel again.
/// </summary>
public class HeroDetailsEvent : GameEvent
{
    public int type;
}
