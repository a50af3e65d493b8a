/*
 * Every OnFight adds one Vertigo buff with no source to the victim; no chance roll is made here.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 震荡
    /// 怪物的必杀有几率造成震荡
    /// </summary>
    public class Thump : BaseSkill
    {
        public Thump() : base() { }
        protected override void Do()
        {
            _target.OnFight += (victim, d) =>
            {
                victim.AddBuff<Vertigo>(1, null);
            };
        }
    }
}
