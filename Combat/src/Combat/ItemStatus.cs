/*
 * Classifies the side an item belongs to; Any's value 3 equals Army | Enemy as bits, though no
 * Flags attribute is set.
 */
namespace Combat
{
    public enum ItemStatus
    {
        None = 0,

        Army = 1,
        Enemy = 2,
        Any = 3
    }
}
