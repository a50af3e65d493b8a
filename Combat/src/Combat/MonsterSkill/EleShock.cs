namespace Combat.MonsterSkill
{
    /// <summary>
    /// 电击
    /// 怪物对没有护盾的目标造成X%额外伤害
    /// </summary>
    public class EleShock : BaseSkill
    {
        public EleShock() : base() { }
        protected override void Do()
        {
            _target.OnFight += (o, d) =>
            {
                // Targets with no shield take val percent more, e.g. 50 gives 1.5x.
                if (o.shd <= 0)
                {
                    d.SetScale(1 + val / 100f);
                }
            };
        }
    }
}
