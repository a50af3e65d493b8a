/*
 * Item uses numbered 1 to 3.
 */
namespace View
{
    public enum Use
    {
        Rat = 1,
        Food = 2,
        Task = 3
    }
}
