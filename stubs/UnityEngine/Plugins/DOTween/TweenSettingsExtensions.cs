// Stand-in for DOTween's tween settings and control extensions: SetEase, SetLoops, SetDelay, OnComplete, Kill (null accepted).
namespace DG.Tweening
{
    /// <summary>
    /// Setters only store fields and return the same tween; Step and Stop read them on later
    /// frames.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }

        // loops -1 repeats forever.
        public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType)
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static Tweener SetDelay(this Tweener t, float delay)
        {
            t.delay = delay;
            return t;
        }

        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            t.onComplete = action;
            return t;
        }

        public static void Kill(this Tweener t, bool complete = false)
        {
            if (t != null)
            {
                t.Stop(complete);
            }
        }
    }
}
