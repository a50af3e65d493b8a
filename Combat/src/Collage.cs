/// <summary>
/// Four symbols numbered 0 to 3, with None placed at 5 instead of 4.
/// </summary>
public enum Collage
{
    Sword = 0,
    Shield = 1,
    Heart =2,
    Scroll =3,
    None =5
}
