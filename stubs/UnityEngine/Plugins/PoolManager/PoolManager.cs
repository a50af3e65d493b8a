// Stand-in for PathologicalGames' PoolManager: the named pools; a pool is made when first asked for (or registers itself when a SpawnPool object of that name exists).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPools Pools = new SpawnPools();
    }

    public class SpawnPools
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                // A pool destroyed with its scene is made again.
                if (!pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    pool = new GameObject(poolName).AddComponent<SpawnPool>();
                    pools[poolName] = pool;
                }
                return pool;
            }
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.name] = pool;
        }
    }
}
