/*
 * Equality comparer that treats two monsters as the same when their id matches, for use in hashing
 * or distinct operations.
 */
using System.Collections;
using System.Collections.Generic;

namespace Combat
{
    public class DistinctMonster : IEqualityComparer<Monster>
    {
        public bool Equals(Monster x, Monster y)
        {
            // A null on either side is never equal, even null against null.
            if (x ==null || y == null)
            {
                return false;
            }
            if (x.id == y.id)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(Monster obj)
        {
            if (obj == null)
            {
                return 0;
            }

            return obj.id.GetHashCode();
        }
    }
}
