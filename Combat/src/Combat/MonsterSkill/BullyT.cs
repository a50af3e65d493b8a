/*
 * Sets raidCrit on the owner at bind time, the same as Bully.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 欺凌专业版
    /// 怪物出现额外必杀
    /// </summary>
    public class BullyT : BaseSkill
    {
        public BullyT() : base() { }
        protected override void Do()
        {
            _target.raidCrit = true;
        }
    }
}
