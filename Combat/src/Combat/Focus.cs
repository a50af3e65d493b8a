/*
 * Immediate buff that raises the target's critCount by one and lowers it on UnDo, so several
 * sources stack.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 专注
    /// </summary>
    public class Focus : ImmediateBuff
    {
        public Focus()
        {
        }

        protected override void Do()
        {
            this._target.critCount++;
        }

        public override void UnDo()
        {
            this._target.critCount--;
        }
    }
}
