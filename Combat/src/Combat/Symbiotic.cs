/*
 * Immediate buff that reacts to each attack on the target by passing part of the damage to the
 * source.
 */
namespace Combat
{
    public class Symbiotic : ImmediateBuff
    {
        private float value = .5f;

        public Symbiotic()
        {
        }

        protected override void Do()
        {
            _target.OnAttacked += ShareDamage;
        }

        public override void UnDo()
        {
            _target.OnAttacked -= ShareDamage;
        }

        private void ShareDamage(Organism attker, Damage damage)
        {
            // Nothing is shared once the source is missing or destroyed.
            if (source == null || source.isDestroyed)
                return;
            // SetScale(0.5) runs before the clone, so the source takes the scaled copy.
            damage.SetScale(value);
            source.Damaged(damage.Clone());
        }
    }
}
