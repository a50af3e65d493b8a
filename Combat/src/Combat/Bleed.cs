/*
 * Lasting physics damage of 20% of the target's max HP per layer on each Effect call. It sets
 * bossLess to 0.25, which Boss applies through SetScale. A source with isMysticSword allows 5
 * layers at 10% each.
 */
namespace Combat
{
    public class Bleed : DuarableBuff
    {
        private float value = .2f;

        public Bleed()
        {
        }

        public override void On(Organism target)
        {
            // This runs before base.On, so the clamp there uses the raised cap of 5.
            if (source != null && source.isMysticSword)
            {
                maxLayer = 5;
                value = .1f;
            }

            base.On(target);
            target.isBleed = true;
        }

        protected override void Do()
        {
            Damage damage = Damage.newInstance(_target.maxHp * value * layer, DamageType.Physics);
            damage.bossLess = .25f;
            _target.Damaged(damage);
        }

        public override void UnDo()
        {
            _target.isBleed = false;
        }
    }
}
