/*
 * The fraction val/100 is fixed at bind time, while maxHp is read at each turn start: val 20 on
 * 500 heals 100.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 重生专业版
    /// 回合开始时，生命值恢复至满X%
    /// </summary>
    public class RebornT : BaseSkill
    {
        public RebornT() : base() { }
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
