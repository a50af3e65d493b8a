/*
 * Lasting chaos damage of 10% of max HP per layer on each Effect call, with bossLess 0.4. A source
 * with isFrogPoison allows 5 layers at 5% each.
 */
namespace Combat
{
    public class Poison : DuarableBuff
    {
        private float value = .1f;

        public Poison()
        {
        }

        public override void On(Organism target)
        {
            // This runs before base.On, so the clamp there uses 5.
            if (source != null && source.isFrogPoison)
            {
                maxLayer = 5;
                value = .05f;
            }

            base.On(target);
            target.isPoison = true;
        }

        protected override void Do()
        {
            Damage damage = Damage.newInstance(value * _target.maxHp * layer, DamageType.Chaos);
            damage.bossLess = .4f;
            _target.Damaged(damage);
        }

        public override void UnDo()
        {
            _target.isPoison = false;
        }
    }
}
