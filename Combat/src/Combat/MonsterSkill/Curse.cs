/*
 * Turns on fightBanSkill for the owner when bound; UnDo leaves it set.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 禁咒
    /// 怪物击中的单位禁疗
    /// </summary>
    public class Curse : BaseSkill
    {
        public Curse() : base() { }
        protected override void Do()
        {
            _target.fightBanSkill = true;
        }
    }
}
