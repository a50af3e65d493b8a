namespace Combat.MonsterSkill
{
    /// <summary>
    /// DPS1
    /// 在生命损失中的1/2转化为护盾值;回合结束时攻击力和魔攻提升
    /// </summary>
    public class Mars : BaseSkill
    {
        public Mars() : base() { }
        protected override void Do()
        {
            _target.DpsDelegates += (val) =>
            {
                // Half of each reported value turns into shield, e.g. 200 gives 100.
                _target.AddSHD(val * 0.5f);
            };
            _target.OnEndTurn += () =>
            {
                // Attack and magic power rise once at every turn end.
                _target.AddBuff<AttackUp>(1, null);
                _target.AddBuff<MagicPowerUp>(1, null);
            };
        }
    }
}
