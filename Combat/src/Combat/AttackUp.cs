/*
 * Immediate buff that raises the target's atkAdd by 15% of base atk per layer, and stores the
 * amount for an exact UnDo.
 */
using UnityEngine;

namespace Combat
{
    public class AttackUp : ImmediateBuff
    {
        /// <summary>
        /// 加成系数
        /// </summary>
        private float value = .15f;

        private int tempAdd;

        public AttackUp()
        {
        }

        protected override void Do()
        {
            // Example: atk 120 with layer 2 gives (int)36 = 36.
            tempAdd = (int) (_target.atk * value * layer);
            this._target.atkAdd += tempAdd;
        }

        public override void UnDo()
        {
            this._target.atkAdd -= tempAdd;
        }
    }

}
