/// <summary>
/// Game event that carries a SpecialNpc in a public field.
/// </summary>
public class PlotSpecialEvent : GameEvent
{
    public PlotSpecialEvent(SpecialNpc specialNpc)
    {
        this.specialNpc = specialNpc;
    }
    public SpecialNpc specialNpc;
}
