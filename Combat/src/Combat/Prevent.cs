/*
 * Immediate buff that sets the prevent flag and listens to the target's OnDebuff. Each debuff
 * event uses up one layer.
 */
using System;

namespace Combat
{
    /// <summary>
    /// 防谣
    /// </summary>
    public class Prevent : ImmediateBuff
    {
        public Prevent()
        {
        }

        protected override void Do()
        {
            _target.isPrevent = true;
            _target.OnDebuff += Delegate;
        }

        public override void UnDo()
        {
            _target.isPrevent = false;
            _target.OnDebuff -= Delegate;
        }

        private void Delegate(BaseBuff buff)
        {
            // Example: at layer 2 the first debuff leaves 1, and the second removes the buff.
            if (--layer <= 0)
            {
                _target.RemoveBuff(this);
            }
        }
    }
}
