/*
 * Where an item is held, numbered 1 to 4 and separate from Combat.ItemStatus.
 */
namespace View

{
    public enum ItemStatus
    {
        Bag = 1,
        Store = 2,
        Special = 3,
        SeniorStore = 4
    }
}
