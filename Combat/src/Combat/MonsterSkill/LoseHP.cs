/*
 * At each of the owner's turn ends, AddHP removes 15% of max HP, e.g. 150 of 1000.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 流失
    /// 回合结束时，生命值损失15%
    /// </summary>
    public class LoseHP : BaseSkill
    {
        public LoseHP() : base() { }
        protected override void Do()
        {
            _target.OnEndTurn += () =>
            {
                _target.AddHP(-_target.maxHp * 0.15f);
            };
        }
    }
}
