/*
 * Floating damage number taken from the combat pool. Show fills the physic, magic and chaos texts,
 * enlarges the panel on a crit, and tweens it upward. When the tween completes it restores the
 * scale and despawns the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class DamagePanel : MonoBehaviour
    {
        public Text[] damageT;

        void Update()
        {
        }

        public void Show(Damage damage)
        {
            // damageT must hold at least three texts, in physic, magic, chaos order.
            for (int i = 0; i < 3; i ++)
            {
                var text = damageT[i];
                switch (i)
                {
                    case 0: SetValue(text, damage.physic); break;
                    case 1: SetValue(text, damage.magic); break;
                    case 2: SetValue(text, damage.chaos); break;
                }
            }

            var scale = transform.localScale;
            // Scale is saved first and restored on completion, so a pooled crit panel is not
            // reused at 1.8x.
            transform.localScale *= damage.isCrit ? 1.8f : 1f;

            // Moves to world y 700 over one second, then returns itself to the pool.
            transform.DOMoveY(700, 1).OnComplete(() =>
            {
                transform.localScale = scale;
                CombatController.Pool.Despawn(transform);
            });
        }

        private void SetValue(Text text, float value)
        {
            if(value > 0)
            {
                // The value is truncated, so 12.7 shows "-12"; zero or negative values hide the
                // text.
                text.text = "-" + (int)value;
                text.gameObject.SetActive(true);
            }
            else
            {
                text.gameObject.SetActive(false);
            }
        }
    }
}
