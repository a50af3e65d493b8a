// Stand-in for spine-unity's SkeletonAnimation: a SkeletonRenderer whose AnimationState advances each frame by game time times timeScale;
// a new state starts the prefab's starting animation (AnimationName, loop).
namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public float timeScale = 1;
        public string AnimationName;
        public bool loop;

        public AnimationState AnimationState
        {
            get { return state; }
        }

        // A new skeleton also gets a new AnimationState (with no handlers).
        public override void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
            {
                return;
            }
            base.Initialize(overwrite);
            state = new AnimationState();
            if (!string.IsNullOrEmpty(AnimationName))
            {
                state.SetAnimation(0, AnimationName, loop);
            }
        }

        void Update()
        {
            if (state != null)
            {
                state.Update(UnityEngine.Time.deltaTime * timeScale);
            }
        }
    }
}
