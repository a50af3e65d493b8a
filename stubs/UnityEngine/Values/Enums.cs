// Stand-in for Unity's engine enums (engine is not available here): KeyCode and TextAnchor, the members used.
namespace UnityEngine
{
    public enum KeyCode
    {
        Tab = 9,
        Escape = 27,
        F8 = 289,
        F9 = 290
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperRight = 2,
        MiddleLeft = 3,
        LowerLeft = 6,
        LowerRight = 8
    }
}
