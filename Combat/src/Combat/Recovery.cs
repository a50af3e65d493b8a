/*
 * Lasting heal of 10% of max HP per layer on each Effect call.
 */
namespace Combat
{
    public class Recovery : DuarableBuff
    {
        private float value = .1f;

        public Recovery()
        {
        }

        protected override void Do()
        {
            float add = _target.maxHp * value * layer;
            _target.AddHP(add);
        }
    }
}
