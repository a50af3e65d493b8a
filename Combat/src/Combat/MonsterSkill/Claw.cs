/*
 * Increments fightBleed and, on every OnFight, also gives the victim one Bleed buff credited to
 * the owning monster.
 */
namespace Combat.MonsterSkill
{
    /// <summary>
    /// 利爪
    /// 造成伤害时，可以额外造成1次出血效果
    /// </summary>
    public class Claw : BaseSkill
    {
        public Claw() : base() { }
        protected override void Do()
        {
            _target.fightBleed++;
            _target.OnFight += (Organism victim, Damage damage) =>
            {
                victim.AddBuff<Bleed>(1, _target);
            };
        }
    }
}
