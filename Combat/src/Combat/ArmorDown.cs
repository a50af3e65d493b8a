/*
 * Immediate debuff that lowers the target's armAdd by 15% of base arm per layer, and stores the
 * exact amount so UnDo subtracts the same value back.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 破甲
    /// </summary>
    public class ArmorDown : ImmediateBuff
    {
        /// <summary>
        /// 加成系数
        /// </summary>
        private float value = -.15f;

        private int tempAdd;

        public ArmorDown()
        {
        }

        protected override void Do()
        {
            // Example: arm 100 with layer 2 gives (int)(100 * -0.15 * 2) = -30, and the cast
            // truncates toward zero.
            tempAdd = (int) (_target.arm * value * layer);
            this._target.armAdd += tempAdd;
        }

        public override void UnDo()
        {
            this._target.armAdd -= tempAdd;
        }
    }

}
