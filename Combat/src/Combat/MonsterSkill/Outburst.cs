/*
 * Adds val/100 to the owner's critScale, so val 50 raises it by 0.5.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 爆发
    /// 怪物必杀伤害加成
    /// </summary>
    public class Outburst : BaseSkill
    {
        public Outburst() : base() { }
        protected override void Do()
        {
            _target.critScale += val / 100f;
        }
    }
}
