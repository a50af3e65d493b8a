/// <summary>
/// UserInfoEvent.Type values the depot ignores (0 plain refresh, 1 bag level); it reloads on 2 only.
/// </summary>
public static class EventType
{
    public const int Add = 0;
    public const int Change = 1;
}

/// <summary>
/// CompareItem.Type values: 1 is a move inside the bag (raised by BagGrid), which the depot skips.
/// </summary>
public enum OpType
{
    Move = 1
}
