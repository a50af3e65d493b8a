/*
 * Facility kinds numbered 1 to 9.
 */
namespace View
{
    public enum FacilityType
    {
        smithy = 1,
        leather = 2,
        jewel = 3,
        gold = 4,
        pub = 5,
        research = 6,
        mine = 7,
        farm = 8,
        fish = 9
    }
}
