/*
 * Immediate buff that sets the track flag and, at each end of turn, adds Weak to the target if it
 * acted that turn.
 */
namespace Combat
{
    public class TrackMark : ImmediateBuff
    {
        public TrackMark()
        {
        }

        protected override void Do()
        {
            _target.isTrackMark = true;
            _target.OnEndTurn += AddWeak;
        }

        public override void UnDo()
        {
            _target.isTrackMark = false;
            _target.OnEndTurn -= AddWeak;
        }

        private void AddWeak()
        {
            if (_target.isActioned)
            {
                _target.AddBuff<Weak>();
            }
        }
    }
}
