/*
 * Sets the owner's raidCrit flag once the skill is bound.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 欺凌
    /// 怪物出现额外必杀
    /// </summary>
    public class Bully : BaseSkill
    {
        public Bully() : base() { }
        protected override void Do()
        {
            _target.raidCrit = true;
        }
    }
}
