/*
 * On each OnFight, adds one ResistanceDown buff with no source to the victim the owner strikes.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 腐蚀
    /// 怪物降低敌方全体（玩家+其他怪物）抗性
    /// </summary>
    public class Corrosion : BaseSkill
    {
        public Corrosion() : base() { }
        protected override void Do()
        {
            _target.OnFight += (o, d) =>
            {
                o.AddBuff<ResistanceDown>(1, null);
            };
        }
    }
}
