public enum Collage
{
    Sword = 0,
    Shield = 1,
    Heart =2,
    Scroll =3,
    Left = 4,
    None =5
}
