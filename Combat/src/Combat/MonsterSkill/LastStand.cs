/*
 * Increments the owner's riskCrit counter by one when bound; UnDo does not reverse it.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 背水一战
    /// 怪物处于危急时自身必杀概率大幅提升
    /// </summary>
    public class LastStand : BaseSkill
    {
        public LastStand() : base() { }
        protected override void Do()
        {
            _target.riskCrit++;
        }
    }
}
