/*
 * Equipment slots numbered 1 to 4, ending with Drug at 4.
 */
namespace View
{
    public enum EquipType
    {
        Weapon = 1,
        Armor = 2,
        Decoration = 3,
        Drug = 4
    }
}
