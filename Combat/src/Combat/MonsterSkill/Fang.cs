/*
 * Increments the owner's fightPoison counter by one when the skill is bound.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 獠牙
    /// 怪物必杀造成中毒效果
    /// </summary>
    public class Fang : BaseSkill
    {
        public Fang() : base() { }
        protected override void Do()
        {
            _target.fightPoison++;
        }
    }
}
