/*
 * Immediate buff that sets the blind flag until it is undone. Boss refuses it in CanAddBuff.
 */
namespace Combat
{
   /// <summary>
   /// 失明
   /// </summary>
    public class Blind : ImmediateBuff
    {

        public Blind()
        {
        }

        protected override void Do()
        {
            this._target.isBlind = true;
        }

        public override void UnDo()
        {
            this._target.isBlind = false;
        }
    }

}
