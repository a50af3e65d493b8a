/*
 * Immediate buff that stops the target from moving. UnDo sets canMove back to true whatever it was
 * before.
 */
namespace Combat
{
    /// <summary>
    /// 囚禁
    /// </summary>
    public class Imprison : ImmediateBuff
    {
        public Imprison()
        {
        }

        protected override void Do()
        {
            this._target.canMove = false;
        }

        public override void UnDo()
        {
            this._target.canMove = true;
        }
    }

}
