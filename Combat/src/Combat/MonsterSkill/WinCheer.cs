/*
 * At each turn start, every organism GetOrganism returns for the owner's own side gains one
 * AttackUp and one MagicPowerUp buff, with no source.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 胜利祝贺
    /// 回合开始时我方增加攻击及魔攻
    /// </summary>
    public class WinCheer : BaseSkill
    {
        public WinCheer() : base() { }
        protected override void Do()
        {
            _target.OnStartTurn += () =>
            {
                var list = CombatController.Instance.GetOrganism(_target.IsEnemy);
                foreach (var e in list)
                {
                    e.AddBuff<AttackUp>(1, null);
                    e.AddBuff<MagicPowerUp>(1, null);
                }
            };
        }
    }
}
