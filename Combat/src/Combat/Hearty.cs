/*
 * Immediate buff that adds one to the target's critCount and takes it back on UnDo.
 */
namespace Combat
{
    /// <summary>
    /// 热血
    /// </summary>
    public class Hearty : ImmediateBuff
    {
        public Hearty()
        {
        }

        protected override void Do()
        {
            this._target.critCount++;
        }

        public override void UnDo()
        {
            this._target.critCount--;
        }
    }

}
