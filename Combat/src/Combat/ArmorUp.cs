/*
 * Immediate buff that raises the target's armAdd by 15% of base arm per layer, and stores the
 * amount so UnDo removes exactly what was added.
 */
namespace Combat
{
    /// <summary>
    /// 护甲强化
    /// </summary>
    public class ArmorUp : ImmediateBuff
    {
        /// <summary>
        /// 加成系数
        /// </summary>
        private float value = .15f;

        private int tempAdd;

        public ArmorUp()
        {
        }

        protected override void Do()
        {
          
            // Example: arm 90 with layer 1 gives (int)(13.5) = 13, so any fraction is dropped.
            tempAdd =  (int) (_target.arm * value * layer);
            this._target.armAdd += tempAdd;
        }

        public override void UnDo()
        {
            this._target.armAdd -= tempAdd;
        }
    }

}
