/*
 * Increments backNoRange on the owning monster by one at bind time, like BackNoRange.
 */
using Combat;

namespace Combat.MonsterSkill
{
    /// <summary>
    /// 非火系远程怪物，不会反击攻击自己的不属于火系的远程单位
    /// </summary>
    public class BackNoRangeT : BaseSkill
    {
        public BackNoRangeT() : base() { }
        protected override void Do()
        {
            _target.backNoRange++;
        }
    }
}
