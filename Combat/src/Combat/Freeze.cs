/*
 * Control buff whose _Do, called by ControlBuff, blocks action, multiplies damagedMore by 0.5 and
 * sets the freeze flag. _UnDo divides by 0.5 to restore the multiplier.
 */
namespace Combat
{
    public class Freeze : ControlBuff
    {
        private float value = .5f;

        public Freeze()
        {
        }

        protected override void _Do()
        {
            this._target.cantActionCount++;
            this._target.damagedMore *= value;
            this._target.isFreeze = true;
        }

        protected override void _UnDo()
        {
            this._target.cantActionCount--;
            this._target.damagedMore /= value;
            this._target.isFreeze = false;
        }
    }
}
