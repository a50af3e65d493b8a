/*
 * Control buff that only blocks action, by raising cantActionCount, and lowers the count again on
 * undo.
 */
namespace Combat
{
    /// <summary>
    /// 眩晕
    /// </summary>
    public class Vertigo : ControlBuff
    {
        public Vertigo()
        {
        }

        protected override void _Do()
        {
            this._target.cantActionCount++;
        }

        protected override void _UnDo()
        {
            this._target.cantActionCount--;
        }
    }
}
