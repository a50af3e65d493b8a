/*
 * Adds val as a fraction to fightBurnShd; for example, val 30 adds 0.3.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 死火
    /// 必杀拥有自动延烧效果，火烧状态下的造成额外伤害
    /// </summary>
    public class BathFire : BaseSkill
    {
        public BathFire() : base() { }
        protected override void Do()
        {
            _target.fightBurnShd += val / 100f;
        }
    }
}
