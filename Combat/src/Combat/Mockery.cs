/*
 * Control buff that sets the target's mocker to the source as a Character, or to null if the
 * source is not one.
 */
namespace Combat
{
    /// <summary>
    /// 被嘲讽
    /// </summary>
    public class Mockery : ControlBuff
    {
        public Mockery()
        {
        }

        protected override void _Do()
        {
            this._target.mocker = source as Character;
        }

        protected override void _UnDo()
        {
            this._target.mocker = null;
        }
    }

}
