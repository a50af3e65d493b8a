/*
 * Immediate buff that hooks the target's OnFight to add magic damage of 20 + 10% of the source's
 * ATK + 20% of its POW.
 */
namespace Combat
{
    public class MagicWeapon : ImmediateBuff
    {
        public MagicWeapon()
        {
        }

        protected override void Do()
        {
            _target.OnFight += ExtraDamage;
        }

        public override void UnDo()
        {
            _target.OnFight -= ExtraDamage;
        }

        private void ExtraDamage(Organism victim, Damage damage)
        {
            // Example: ATK 100 and POW 50 add 20 + 10 + 10 = 40.
            damage.magic += 20 + source.ATK * .1f + source.POW * .2f;
        }
    }
}
