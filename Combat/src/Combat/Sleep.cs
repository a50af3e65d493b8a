/*
 * Control buff that blocks the target's action and sets the sleep flag. Both are reversed in
 * _UnDo.
 */
namespace Combat
{
    /// <summary>
    /// 昏睡
    /// </summary>
    public class Sleep : ControlBuff
    {
        public Sleep()
        {
        }

        protected override void _Do()
        {
            this._target.cantActionCount++;
            this._target.isSleep = true;
        }

        protected override void _UnDo()
        {
            this._target.cantActionCount--;
            this._target.isSleep = false;
        }
    }
}
