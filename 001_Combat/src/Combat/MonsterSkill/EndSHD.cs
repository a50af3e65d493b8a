namespace Combat.MonsterSkill
{
    /// <summary>
    /// 终末护盾
    /// 回合结束时，额外获得回合开始时数值的护盾
    /// </summary>
    public class EndSHD : BaseSkill
    {
        public EndSHD() : base() { }
        protected override void Do()
        {
            _target.OnStartTurn += () =>
            {
                // Runs at turn start and adds shield equal to 100% of its percent base.
                _target.AddPercentSHD(1);
            };
        }
    }
}
