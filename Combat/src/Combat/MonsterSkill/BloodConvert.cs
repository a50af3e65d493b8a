/*
 * Adds val/100 to the owner's leach, so val 50 raises it by 0.5.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 鲜血渴求
    /// 怪物的必杀伤害转化为X%的治疗值
    /// </summary>
    public class BloodConvert : BaseSkill
    {
        public BloodConvert() : base() { }
        protected override void Do()
        {
            _target.leach += val / 100f;
        }
    }
}
