/*
 * Adds one to the owning monster's backNoRange counter when the skill is bound.
 */
using Combat;

namespace Combat.MonsterSkill
{
    /// <summary>
    /// 避战
    /// 非火系远程怪物，不会反击攻击自己的不属于火系的远程单位
    /// </summary>
    public class BackNoRange : BaseSkill
    {
        public BackNoRange() : base() { }
        protected override void Do()
        {
            _target.backNoRange++;
        }
    }
}
