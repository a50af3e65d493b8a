// Stand-in for DOTween's Tweener (plug-in is not available here): one value tween with delay, loops, ease and OnComplete, run over game time.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InOutSine }

    public enum LoopType { Restart, Yoyo }

    public class Tweener
    {
        internal readonly object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float time;
        bool started;

        // begin reads the start value (on the first step, after the delay); apply sets the value for an eased position 0..1.
        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            TweenRunner.Add(this);
            // A zero-length tween shows its end value at once; OnComplete comes with the next frame.
            if (duration <= 0)
            {
                Apply(1);
            }
        }

        internal void Step(float deltaTime)
        {
            if (!active)
            {
                return;
            }
            // A destroyed target ends its tweens silently.
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return;
            }
            time += deltaTime;
            float t = time - delay;
            if (t < 0)
            {
                return;
            }
            if (duration <= 0 || (loops >= 0 && t >= duration * loops))
            {
                Stop(true);
                return;
            }
            int cycle = (int)(t / duration);
            float f = t / duration - cycle;
            Apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - f : f);
        }

        // Ends the tween; with complete it first goes to its end value and fires OnComplete.
        internal void Stop(bool complete)
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (complete)
            {
                Apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1);
                onComplete?.Invoke();
            }
        }

        void Apply(float f)
        {
            if (!started)
            {
                started = true;
                begin?.Invoke();
            }
            apply(Eval(f));
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InOutSine: return (1 - (float)Math.Cos(Math.PI * t)) / 2;
                default: return t;
            }
        }
    }
}
