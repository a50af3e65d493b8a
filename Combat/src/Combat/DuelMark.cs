/*
 * Immediate buff that makes the source the target's dueler, and resets dueler to null on UnDo.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 被决斗标记
    /// </summary>
    public class DuelMark : ImmediateBuff
    {
        public DuelMark()
        {
        }

        protected override void Do()
        {
            _target.dueler = source;
        }

        public override void UnDo()
        {
            _target.dueler = null;
        }
    }

}
