// Stand-in for spine-unity's WaitForSpineAnimationComplete: a yield instruction that waits for the entry's Complete (or its end if it is replaced first).
using UnityEngine;

namespace Spine.Unity
{
    public class WaitForSpineAnimationComplete : CustomYieldInstruction
    {
        readonly TrackEntry entry;
        bool completed;

        public WaitForSpineAnimationComplete(TrackEntry trackEntry)
        {
            entry = trackEntry;
            entry.Complete += t => completed = true;
        }

        public override bool keepWaiting
        {
            get { return !completed && !entry.ended; }
        }
    }
}
