/*
 * Item categories numbered 1 to 7 and written in lowercase.
 */
namespace View
{
    public enum Category
    {
        farm = 1,
        ore = 2,
        consume = 3,
        fish = 4,
        booty=5,
        other = 6,
        special=7
    }
}
