/*
 * When the owner dies, each organism on the opposing side takes Physics damage of exactly val, not
 * scaled by any stat; for example, val 300 builds a 300 damage.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 怒地
    /// 怪物死亡时，对所有敌方造成大额物理伤害
    /// </summary>
    public class FuryEarth : BaseSkill
    {
        public FuryEarth() : base() { }
        protected override void Do()
        {
            _target.OnDie += () =>
            {
                var targets = CombatController.Instance.GetOrganism(!_target.IsEnemy);
                foreach (Character t in targets)
                {
                    t.Damaged(Damage.newInstance(val, DamageType.Physics));
                }
            };
        }

    }

}
