/*
 * Immediate buff that saves the target's recoveryMore and sets it to zero. UnDo puts the saved
 * value back.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 重伤
    /// </summary>
    public class Injury : ImmediateBuff
    {
        private float value;

        public Injury()
        {
        }

        protected override void Do()
        {
            value = _target.recoveryMore;
            _target.recoveryMore = 0;
        }

        public override void UnDo()
        {
            _target.recoveryMore = value;
        }
    }

}
