/*
 * Lasting magic damage of 20% of max HP on each Effect call, not multiplied by layer, with
 * bossLess set to 0.25. On sets the target's burn flag and UnDo clears it.
 */
namespace Combat
{
    public class Burn : DuarableBuff
    {
        private float value = .2f;

        public Burn()
        {
        }

        protected override void Do()
        {
            Damage damage = Damage.newInstance(_target.maxHp * value, DamageType.Magic);
            damage.bossLess = .25f;
            _target.Damaged(damage);
        }

        public override void On(Organism target)
        {
            base.On(target);
            _target.isBurn = true;
        }

        public override void UnDo()
        {
            _target.isBurn = false;
        }
    }
}
