/*
 * Puts the hero's head sprite into headImage, loaded from the hero sprite bundle named by the
 * hero's Id. The damage and treat images are not set here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class StatHero : MonoBehaviour
    {
        public RawImage headImage;
        public Image damageImage;
        public Image treatImage;

        public void SetHero(Hero hero)
        {
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + hero.Id, SpriteType.head.ToString(),
                headImage);
        }
    }
}
