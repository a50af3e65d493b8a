/*
 * Adds val/100 to the owner's spurt, so val 25 raises it by 0.25.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 爆发力
    /// 造成AOE伤害左右的单位，额外收到X%必杀伤害
    /// </summary>
    public class Blast : BaseSkill
    {
        public Blast() : base() { }

        protected override void Do()
        {
            _target.spurt += val / 100f;
        }

    }
}
