/*
 * Buffs whose Do runs once, right after base On binds the target and clamps layer.
 */
using UnityEngine;

namespace Combat
{
    public abstract class ImmediateBuff : BaseBuff
    {
        protected ImmediateBuff()
        {
        }

        public override void On(Organism target)
        {
            base.On(target);
            this.Do();
        }

    }
}
