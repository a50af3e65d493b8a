/*
 * Sets the owner's fightFreeze flag when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 冰霜
    /// 怪物的必杀能额外造成冰冻
    /// </summary>
    public class Frost : BaseSkill
    {
        public Frost() : base() { }
        protected override void Do()
        {
            _target.fightFreeze = true;
        }
    }
}
