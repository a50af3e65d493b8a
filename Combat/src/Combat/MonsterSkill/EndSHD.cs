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
            _target.OnEndTurn += () =>
            {
                // Runs at turn end and adds shield equal to 100% of its percent base.
                _target.AddPercentSHD(1);
            };
        }
    }
}
