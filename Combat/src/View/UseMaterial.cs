/*
 * Powers of two that can be combined as bits; here Decoration is 8 and Drug is 4, unlike in
 * EquipType.
 */
namespace View
{
    public enum UseMaterial
    {
        Weapon = 1,
        Armor = 2,
        Drug = 4,
        Decoration = 8,
        Research = 16
    }
}
