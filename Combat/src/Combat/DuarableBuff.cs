/*
 * Buffs that act on every Effect call: Do runs first, and then the base turn countdown runs.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 持续性BUFF(战斗结束后解除)
    /// </summary>
    public abstract class DuarableBuff : BaseBuff
    {
        protected DuarableBuff()
        {
        }

        public override void Effect()
        {
            this.Do();
            base.Effect();
        }
    }
}
