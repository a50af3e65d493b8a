// Stand-in for spine-unity's SkeletonGraphic (a skeleton on a UI canvas): its AnimationState advances each frame while it is enabled; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        public AnimationState AnimationState { get; private set; }

        void Awake()
        {
            Initialize(false);
        }

        // overwrite starts a new AnimationState (with no handlers).
        public void Initialize(bool overwrite)
        {
            if (AnimationState == null || overwrite)
            {
                AnimationState = new AnimationState();
            }
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
