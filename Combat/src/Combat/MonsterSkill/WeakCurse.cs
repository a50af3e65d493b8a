/*
 * At each turn start, every organism from GetOrganism(!IsEnemy), the side opposite the owner, gets
 * one Weak buff with no source.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 虚弱诅咒
    /// 回合开始时对敌方全体施加虚弱
    /// </summary>
    public class WeakCurse : BaseSkill
    {
        public WeakCurse() : base() { }
        protected override void Do()
        {
            _target.OnStartTurn += () =>
            {
                var list = CombatController.Instance.GetOrganism(!_target.IsEnemy);
                foreach (var e in list)
                {
                    e.AddBuff<Weak>(1, null);
                }
            };
        }
    }
}
