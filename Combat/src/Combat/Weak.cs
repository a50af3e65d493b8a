/*
 * Immediate buff that sets the target's weak flag, which TrackMark adds when a marked target acts.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 虚弱
    /// </summary>
    public class Weak : ImmediateBuff
    {
        public Weak()
        {
        }

        protected override void Do()
        {
            this._target.isWeak = true;
        }

        public override void UnDo()
        {
            this._target.isWeak = false;
        }
    }
}
