/*
 * Multiplies lessAOE by 1 - val/100, so val 20 scales it by 0.8, and two such skills give 0.64.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 吟游诗人
    /// 怪物受到AOE伤害时，伤害降低
    /// </summary>
    public class Escape : BaseSkill
    {
        public Escape() : base() { }
        protected override void Do()
        {
            _target.lessAOE *= 1 - val / 100f;
        }
    }
}
