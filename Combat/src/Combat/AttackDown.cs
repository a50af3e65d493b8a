/*
 * Immediate debuff that lowers the target's atkAdd by 15% of base atk per layer, and stores the
 * amount so UnDo subtracts the same value back.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 虚弱
    /// </summary>
    public class AttackDown : ImmediateBuff
    {
        /// <summary>
        /// 加成系数
        /// </summary>
        private float value = -.15f;

        private int tempAdd;

        public AttackDown()
        {
        }

        protected override void Do()
        {
            // Example: atk 200 with layer 3 gives (int)(200 * -0.15 * 3) = -90.
            tempAdd = (int) (_target.atk * value * layer);
            this._target.atkAdd += tempAdd;
        }

        public override void UnDo()
        {
            this._target.atkAdd -= tempAdd;
        }
    }

}
