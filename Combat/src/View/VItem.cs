// View models of items: the catalogue, the player's items and the item requests.
using System.Collections.Generic;

namespace View
{
    /// <summary>
    /// Catalogue entry; access may list several sources, while category and use are single values.
    /// </summary>
    public class VItem
    {
        public int id;
        public string name;
        public string desc;
        public Category category;
        public int layNum;
        public Use use;
        public ItemAccess access;
    }

    // Where an item can be got: View.Access values, and the checkpoints for Access.Checkpoint.
    public class ItemAccess
    {
        public int[] types;
        public int[] cpIds;
    }

    /// <summary>
    /// Carries two ids, its own id and itemId, plus the count num and the slot pos.
    /// </summary>
    public class VUserItem
    {
        public int id;
        public int itemId;
        public int num;
        public int pos;
    }

    public class RItem
    {
        public int id;
        public int num;
    }

    /// <summary>
    /// Used for cost rows such as VFacilityLevel.items, where num and have are read side by side.
    /// </summary>
    public class UItem
    {
        public int id;
        public int num;
        public int have;
    }

    public class Recipe
    {
        public int itemId;
        public string name;
    }

    public class VItemQuery
    {
        public ItemStatus status;
        public int page;

        /// <summary>
        /// The page defaults to 0 when only a status is passed.
        /// </summary>
        public VItemQuery(ItemStatus status, int page = 0)
        {
            this.status = status;
            this.page = page;
        }
    }

    public class VItemMove
    {
        public int id;
        public int pos;
        public int num;
        public ItemStatus status;

        public VItemMove(int id, int pos, int num, ItemStatus status)
        {
            this.id = id;
            this.pos = pos;
            this.num = num;
            this.status = status;
        }
    }

    /// <summary>
    /// A count and an int type, with no enum tying type to any values.
    /// </summary>
    public class VBox
    {
        public int num;
        public int type;
    }
}
