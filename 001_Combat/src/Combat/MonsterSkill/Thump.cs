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
            _target.OnFight += (ors, d) =>
            {
                // One Vertigo on every victim of a fight.
                ors.AddBuff<Vertigo>(1, null);
            };
        }
    }
}
