/*
 * At each of the owner's turn starts, AddHP removes 10% of max HP, e.g. 50 of 500.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 消散
    /// 回合开始，生命值损失10%
    /// </summary>
    public class Disappear : BaseSkill
    {
        public Disappear() : base() { }
        protected override void Do()
        {
            _target.OnStartTurn += () =>
            {
                _target.AddHP(-_target.maxHp * 0.1f);
            };
        }
    }
}
