/*
 * Immediate buff that raises the target's noDeBuffCount by one and lowers it on UnDo, so
 * overlapping copies stack as a counter.
 */
namespace Combat
{
    /// <summary>
    /// 振奋
    /// </summary>
    public class Exciting : ImmediateBuff
    {
        public Exciting()
        {
        }

        protected override void Do()
        {
            this._target.noDeBuffCount++;
        }

        public override void UnDo()
        {
            this._target.noDeBuffCount--;
        }
    }
}
