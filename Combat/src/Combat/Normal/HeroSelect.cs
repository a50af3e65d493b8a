/*
 * A hero slot in the lineup. It displays a chosen PreHero's head and collage images, or a hero
 * placed by id. A lock image marks the slot as banned. Whether the slot counts as filled or usable
 * is read straight from which images are enabled, not from separate flags. A left click on a
 * filled slot queues a request to take that hero off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Combat.Normal {
    public class HeroSelect : MonoBehaviour, IPointerClickHandler {
        public RawImage icon;
        public RawImage collage;
        public Image force;
        public Image Lock;
        public PreHero Hero { get; private set; }
        /// <summary>
        /// Banning only enables the lock image, and this property simply reads it back.
        /// </summary>
        public bool CanOn { get { return !Lock.enabled; } }
        /// <summary>
        /// Reads true for a forced hero too, even though Hero stays null in that case.
        /// </summary>
        public bool IsHave { get { return icon.enabled; } }

        private void Start() {

        }
        /// <summary>
        /// Called from PreHero.HeroShow, so the PreHero and the slot reference each other.
        /// </summary>
        public void ChooseHero(PreHero onHero) {
            Hero = onHero;
            icon.enabled = true;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + Hero.Info.id, "head", icon);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, Hero.Info.collage.ToString(), collage);
        }
        public void RemoveHero() {
            Hero = null;
            icon.enabled = false;
            // Puts back the shared initial texture instead of leaving the previous hero's collage.
            collage.texture = GameManager.Instance.initTex;
        }

        /// <summary>
        /// Fills the slot from a hero id alone, without a PreHero, so Hero stays null and clicks on
        /// this slot queue nothing.
        /// </summary>
        public void ForceOn(int id) {
            icon.enabled = true;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + id.ToString(), "head", icon);
            View.VHero vHero = GameManager.Instance.GetHero(id);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, vHero.collage.ToString(), collage);
            force.enabled = true;
        }

        public void Ban() {
            Lock.enabled = true;
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Left) {
                if (Hero != null) {
                    Singleton<EventManager>.Instance.QueueEvent(new NormalHeroOn(false, Hero));
                }
            }
        }
    }
}
