/*
 * Immediate buff that raises resAdd by 15% of RES per layer, and stores the amount so UnDo removes
 * exactly that.
 */
using UnityEngine;

namespace Combat
{
    /// <summary>
    /// 坚毅
    /// </summary>
    public class ResistanceUp : ImmediateBuff
    {
        /// <summary>
        /// 加成系数
        /// </summary>
        private float value = .15f;

        private int tempAdd;

        public ResistanceUp()
        {
        }

        protected override void Do()
        {
            // Example: RES 70 with layer 1 gives (int)10.5 = 10.
            tempAdd = (int) (_target.RES * value * layer);
            this._target.resAdd += tempAdd;
        }

        public override void UnDo()
        {
            this._target.resAdd -= tempAdd;
        }
    }

}
