/*
 * On death, each organism on the side opposite the owner takes Magic damage of exactly val, with
 * no stat scaling applied.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 怒雷
    /// 怪物死亡时，对敌方全体造成伤害
    /// </summary>
    public class FuryStorm : BaseSkill
    {
        public FuryStorm() : base() { }
        protected override void Do()
        {
            _target.OnDie += () =>
            {
                var targets = CombatController.Instance.GetOrganism(!_target.IsEnemy);
                foreach (Character t in targets)
                {
                    t.Damaged(Damage.newInstance(val, DamageType.Magic));
                }
            };
        }
    }

}
