/*
 * Immediate buff that sets the target's assassin-mark flag when applied and clears it when undone.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 被暗杀标记
    /// </summary>
    public class AssassinMark : ImmediateBuff
    {
        public AssassinMark()
        {
        }

        protected override void Do()
        {
            _target.isAssassinMark = true;
        }

        public override void UnDo()
        {
            _target.isAssassinMark = false;
        }
    }

}
