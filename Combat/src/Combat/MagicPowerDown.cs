/*
 * Immediate debuff that lowers powAdd by 15% of base pow per layer, and stores the amount so UnDo
 * subtracts it back.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 破魔
    /// </summary>
    public class MagicPowerDown : ImmediateBuff
    {
        /// <summary>
        /// 加成系数
        /// </summary>
        private float value = -.15f;

        private int tempAdd;

        public MagicPowerDown()
        {
        }

        protected override void Do()
        {
            // Example: pow 150 with layer 1 gives (int)(-22.5) = -22, because the cast truncates
            // toward zero.
            tempAdd = (int) (_target.pow * value * layer);
            this._target.powAdd += tempAdd;
        }

        public override void UnDo()
        {
            this._target.powAdd -= tempAdd;
        }
    }

}
