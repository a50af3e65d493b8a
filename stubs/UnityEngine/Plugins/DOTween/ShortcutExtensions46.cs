// Stand-in for DOTween's UI shortcuts: fades, colour, fill amount and progressive text on UI components.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);
        }

        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration)
        {
            Color from = endValue;
            return new Tweener(target, duration, () => from = target.color, p => target.color = new Color(
                from.r + (endValue.r - from.r) * p, from.g + (endValue.g - from.g) * p,
                from.b + (endValue.b - from.b) * p, from.a + (endValue.a - from.a) * p));
        }

        // Writes endValue progressively, one more character as time goes on; ends with the full text.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return new Tweener(target, duration, null, p => target.text = endValue.Substring(0, (int)System.Math.Round(endValue.Length * p)));
        }
    }
}
