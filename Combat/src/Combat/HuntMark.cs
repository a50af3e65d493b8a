/*
 * Immediate buff that sets the target's hunt-mark flag and clears it when undone.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 被狩猎标记
    /// </summary>
    public class HuntMark : ImmediateBuff
    {
        public HuntMark()
        {
        }

        protected override void Do()
        {
            _target.isHuntMark = true;
        }

        public override void UnDo()
        {
            _target.isHuntMark = false;
        }
    }

}
