// Stand-in for PathologicalGames' SpawnPool: Spawn clones a prefab (or reuses a despawned clone of it) and activates it; Despawn deactivates and re-parents at once.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        // Despawned instances wait here.
        public Transform group
        {
            get { return transform; }
        }

        void Awake()
        {
            PoolManager.Pools.Add(this);
        }

        public Transform Spawn(Transform prefab, Transform parent)
        {
            Transform inst = despawned.Find(t => t != null && prefabOf[t] == prefab);
            if (inst != null)
            {
                // A reused clone is placed as a fresh one would be: the prefab's local transform under parent.
                despawned.Remove(inst);
                inst.SetParent(parent, false);
                inst.localPosition = prefab.localPosition;
                inst.localEulerAngles = prefab.localEulerAngles;
                inst.localScale = prefab.localScale;
            }
            else
            {
                inst = Instantiate(prefab, parent);
                prefabOf[inst] = prefab;
            }
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            Despawn(instance, group);
        }

        public void Despawn(Transform instance, Transform parent)
        {
            instance.gameObject.SetActive(false);
            instance.SetParent(parent, false);
            if (prefabOf.ContainsKey(instance) && !despawned.Contains(instance))
            {
                despawned.Add(instance);
            }
        }
    }
}
