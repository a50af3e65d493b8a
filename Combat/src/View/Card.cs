/*
 * Card kinds numbered from 0, with Bonfire as the default value.
 */
namespace View
{
    public enum Card
    {
        Bonfire = 0,
        Train = 1,
        Normal = 2,
        Elite = 3,
        Boss = 4,
        Gamble = 5,
        Fete = 6,
        Shaman = 7,
        Divine = 8,
        Military = 9
    }
}
