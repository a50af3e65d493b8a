/// <summary>
/// Sprite kinds whose names match the head, bust, card, paint, active and passive atlas names in
/// Constants.
/// </summary>
public enum SpriteType
{
    head =0,
    bust =1,
    card =2,
    paint =3,
    active = 4,
    passive =5,
}
