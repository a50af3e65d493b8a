/*
 * Immediate buff that keeps the target dying at 1 hp. Undoing it clears the flag and calls
 * SuddenDie.
 */
namespace Combat
{
    public class Immortal : ImmediateBuff
    {
        public Immortal()
        {
        }

        protected override void Do()
        {
            _target.isDying = true;
            _target.hp = 1;
        }

        public override void UnDo()
        {
            _target.isDying = false;
            _target.SuddenDie();
        }
    }
}
