/*
 * Currency kinds numbered from 1, including Hero and Rat.
 */
namespace View

{
    public enum Currency
    {
        Gold = 1,
        Diamond = 2,
        Hero = 3,
        Rat = 4
    }
}
