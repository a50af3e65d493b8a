/// <summary>
/// Terrain kinds with odd values; All = 7 is the bitwise OR of 1, 3 and 5.
/// </summary>
public enum MoveAttr
{
    Plain =1,
    Water =3,
    Hill =5,
    All =7
}
