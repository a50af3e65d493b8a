using Spine.Unity;
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// A pooled Spine effect (buff flash, heal, fog, control loop).
    /// Its playback comes with its own issue; for now the members are declared with default bodies.
    /// </summary>
    public class Effect : MonoBehaviour
    {
        public void SetDataAsset(SkeletonDataAsset data, bool loop = false)
        {
        }

        public void LoadAnimation(string bundleName, bool loop)
        {
        }

        public void Despawn()
        {
        }
    }
}
