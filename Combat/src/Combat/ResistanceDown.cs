/*
 * Immediate debuff that lowers resAdd by 15% of RES per layer, and stores the amount so UnDo
 * subtracts it back.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 腐蚀
    /// </summary>
    public class ResistanceDown : ImmediateBuff
    {
        /// <summary>
        /// 加成系数
        /// </summary>
        private float value = -.15f;

        private int tempAdd;

        public ResistanceDown()
        {
        }

        protected override void Do()
        {
            // Example: RES 60 with layer 2 gives (int)(-18) = -18.
            tempAdd = (int) (_target.RES * value * layer);
            this._target.resAdd += tempAdd;
        }

        public override void UnDo()
        {
            this._target.resAdd -= tempAdd;
        }
    }

}
