/*
 * Immediate buff that sets the target's defend flag, which stays set until UnDo clears it.
 */
namespace Combat
{
    /// <summary>
    /// 防御
    /// </summary>
    public class Defend : ImmediateBuff
    {
        public Defend()
        {
        }

        protected override void Do()
        {
            this._target.isDefend = true;
        }

        public override void UnDo()
        {
            this._target.isDefend = false;
        }
    }

}
