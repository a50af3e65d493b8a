/*
 * Immediate buff that sets the target's invincible flag until it is undone.
 */
namespace Combat
{
    public class Invincible : ImmediateBuff
    {
        public Invincible()
        {
        }

        protected override void Do()
        {
            _target.isInvincible = true;
        }

        public override void UnDo()
        {
            _target.isInvincible = false;
        }
    }
}
