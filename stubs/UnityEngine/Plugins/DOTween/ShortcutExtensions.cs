// Stand-in for DOTween's shortcuts on Transform and Component: scale, move, rotate tweens and DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // Lerps each Euler angle from its current value straight to endValue. DOTween's
            // DORotate takes a RotateMode, and its default, Fast, goes the shortest way round.
            return To(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue);
        }

        // Moves by an offset, adding only its own change each step so it stacks with other moves.
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return new Tweener(target, duration, null, p =>
            {
                Vector3 now = byValue * p;
                target.position += now - done;
                done = now;
            });
        }

        // Stops the tweens started on target; with complete they jump to their end and fire OnComplete.
        public static void DOKill(this Component target, bool complete = false)
        {
            // Returns nothing here, while DOTween's DOKill returns the number of tweens it killed.
            TweenRunner.Kill(target, complete);
        }

        internal static Tweener To(object target, float duration, Func<float> get, Action<float> set, float endValue)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = get(), p => set(from + (endValue - from) * p));
        }

        internal static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = get(), p => set(from + (endValue - from) * p));
        }
    }
}
