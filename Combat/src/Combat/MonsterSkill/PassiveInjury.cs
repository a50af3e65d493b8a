/*
 * Every OnFight gives the victim one Injury buff with no source; no condition is checked first.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 刻印
    /// 此单位的必杀攻击会对敌方造成创伤效果
    /// </summary>
    public class PassiveInjury : BaseSkill
    {
        public PassiveInjury() : base() { }
        protected override void Do()
        {
            _target.OnFight += (o, d) =>
            {
                o.AddBuff<Injury>(1, null);
            };
        }
    }
}
