/// <summary>
/// MouseTipsEvent.Type values named by the callers: 2 is the plain text tip shown by MouseTipsName.
/// </summary>
public static class TipsType
{
    public const int Map = 2;
}

public static class MouseTipType
{
    public const int NPC = 2;
}
