/*
 * At each turn start, every organism on the side opposite the owner (GetOrganism with !IsEnemy)
 * takes Physics damage equal to the owner's POW.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 狂震
    /// 回合开始时，对敌方全体造成魔攻数值的伤害
    /// </summary>
    public class Earthquake : BaseSkill
    {
        public Earthquake() : base() { }

        protected override void Do()
        {
            _target.OnStartTurn += () =>
            {
                var targets = CombatController.Instance.GetOrganism(!_target.IsEnemy);
                foreach (Character t in targets)
                {
                    t.Damaged(Damage.newInstance(_target.POW, DamageType.Physics));
                }
            };
        }

    }
}
