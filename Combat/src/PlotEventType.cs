/// <summary>
/// PlotEvent.type values, as PlotUI branches on them: 1 plays a scripted plot, 2 shows a random NPC line.
/// </summary>
public static class PlotEventType
{
    public const int PLAY = 1;
    public const int DIALOG = 2;
}
