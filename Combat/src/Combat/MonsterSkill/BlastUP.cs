/*
 * Raises spurt by val/100 at bind time, so val 40 adds 0.4.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 爆发力强化
    /// 造成AOE伤害左右的单位，额外收到X%必杀伤害
    /// </summary>
    public class BlastUP : BaseSkill
    {
        public BlastUP() : base() { }
        protected override void Do()
        {
            _target.spurt += val / 100f;
        }

    }
}
