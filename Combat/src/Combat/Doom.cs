/*
 * SummonVampire is a lasting buff whose Do does nothing, so only its turns count down. On each
 * Effect call, Doom takes half the target's max HP, or a tenth on a Boss or Organ.
 */
using Combat;

public class SummonVampire : DuarableBuff
{
    public SummonVampire()
    {
    }

    protected override void Do()
    {
    }
}

namespace Combat
{
    public class Doom : DuarableBuff
    {
        private float damageValue = .5f;

        public Doom()
        {
        }

        protected override void Do()
        {
            // Once lowered, damageValue stays 0.1 on this instance. Clone does not copy it.
            if (_target is Boss || _target is Organ)
                damageValue = .1f;
            _target.AddHP(-(int) (_target.maxHp * damageValue));
            // This cancels the countdown in Effect, so the buff never expires by turns.
            this.turn++;
            if (_target.isDestroyed)
            {
                foreach (var organism in CombatController.Instance.Enemies)
                {
                    // A fresh clone passes to the first enemy in the list.
                    organism.AddBuff(Clone());
                    break;
                }
            }
        }
    }
}
