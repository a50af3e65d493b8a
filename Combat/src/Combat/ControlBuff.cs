using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 控制性buff 如冰冻，眩晕，嘲讽
    /// </summary>
    public abstract class ControlBuff : ImmediateBuff
    {
        /// <summary>
        /// The visual effect is created at once, but its animation data loads asynchronously.
        /// </summary>
        public Effect _effect;

        private Transform oldParent;


        protected ControlBuff()
        {
        }

        protected override void Do()
        {
            // A counter, so several control buffs can overlap.
            _target.controlledCount++;
            _Do();
            _effect = CombatController.Instance.CreateEffect(_target.transform.position);
            BundleManager.Instance.Load(BundleConfig.ANIMATION_BUFF + id, bundle =>
            {
                // The bundle may finish loading after the target has died or the buff was undone. In
                // that case the effect is not re-parented.
                if (_target.isDestroyed || _effect == null)
                    return;
                var data = bundle.LoadAsset<Spine.Unity.SkeletonDataAsset>(sname + "_SkeletonData");
                _effect.SetDataAsset(data, true);
                oldParent = _effect.transform.parent;
                // The effect is parented to the target so it follows the unit. UnDo restores the
                // old parent before the effect is despawned.
                _effect.transform.SetParent(_target.transform);
            });
        }

        public override void UnDo()
        {
            _target.controlledCount--;

            this._UnDo();
            _effect.transform.SetParent(oldParent);
            _effect.Despawn();
            _effect = null;
        }

        protected abstract void _Do();

        protected abstract void _UnDo();
    }
}
