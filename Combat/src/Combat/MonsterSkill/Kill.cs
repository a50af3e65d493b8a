/*
 * Sets the owner's fightRiskCrit flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 狂暴
    /// 怪物处于生命危急时自身必杀概率大幅提升
    /// </summary>
    public class Kill : BaseSkill
    {
        public Kill() : base() { }
        protected override void Do()
        {
            _target.fightRiskCrit = true;
        }
    }
}
