/*
 * Converts val to a fraction once at bind time; each turn start heals that share of current max
 * HP, e.g. val 10 on 800 heals 80.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 重生
    /// 回合开始时，生命值恢复至满X%
    /// </summary>
    public class Reborn : BaseSkill
    {
        public Reborn() : base() { }
        protected override void Do()
        {
            var percent = val / 100f;
            _target.OnStartTurn += () =>
            {
                _target.AddHP(percent * _target.maxHp);
            };
        }
    }
}
