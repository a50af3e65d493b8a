/*
 * Sets the owner's deBuffCrit flag at bind time; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 死而无憾
    /// 怪物在战斗时附加属性异常状态触发暴击效果
    /// </summary>
    public class BornToDie : BaseSkill
    {
        public BornToDie() : base() { }
        protected override void Do()
        {
            _target.deBuffCrit = true;
        }
    }
}
