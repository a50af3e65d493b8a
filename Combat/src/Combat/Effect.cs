using Spine.Unity;
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// A pooled Spine effect (buff flash, heal, fog, control loop). A one-shot effect goes back to the pool when
    /// its clip completes; a looping one when Despawn is called.
    /// </summary>
    public class Effect : MonoBehaviour
    {
        public SkeletonAnimation skeletonAnimation;

        public void SetDataAsset(SkeletonDataAsset data, bool loop = false)
        {
            skeletonAnimation.skeletonDataAsset = data;
            skeletonAnimation.Initialize(true);
            var entry = skeletonAnimation.state.SetAnimation(0, "animation", loop);
            if (!loop)
                entry.Complete += t => Despawn();
        }

        /// <summary>
        /// Plays the effect's clip from the bundle (its skeleton data is the bundle's first asset of that type).
        /// </summary>
        public void LoadAnimation(string bundleName, bool loop)
        {
            BundleManager.Instance.Load<SkeletonDataAsset>(bundleName, data => SetDataAsset(data, loop));
        }

        public void Despawn()
        {
            CombatController.Pool.Despawn(transform);
        }
    }
}
