/*
 * A hero card in the selection list. SetData loads its images and looks up the hero's info by id.
 * HeroShow and HeroLeave link the card to a HeroSelect slot or unlink it. IsOn follows from
 * whether that link exists. A left click queues NormalHeroOn to add or remove the hero, unless the
 * card was forced on. A right click queues HeroInfoEvent. Hovering shows or hides the attribute
 * panel through HeroAttrEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Combat.Normal {
    public class PreHero : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
        public RawImage icon;
        public Image select;
        public RawImage collage;
        public View.THero Hero { get; private set; }
        public View.VHero Info { get; private set; }
        /// <summary>
        /// Set once by ForceOn and never cleared here, so a forced card ignores left clicks from
        /// then on.
        /// </summary>
        public bool IsForce { get; private set; }
        public HeroSelect HeroSelect { get; private set; }
        /// <summary>
        /// Because IsOn is derived from the slot reference, HeroLeave must null that reference for
        /// the card to count as off again.
        /// </summary>
        public bool IsOn { get { return HeroSelect != null; } }

        private void Start() {

        }
        public void SetData(View.THero hero) {
            Hero = hero;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + hero.id, "head", icon);
            Info = GameManager.Instance.GetHero(hero.id);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, Info.collage.ToString(), collage);
            select.enabled = false;
        }
        public void HeroShow(HeroSelect choose) {
            HeroSelect = choose;
            select.enabled = true;
            choose.ChooseHero(this);
        }
        public void HeroLeave() {
            // Requires a current slot, so this only applies after HeroShow.
            HeroSelect.RemoveHero();
            HeroSelect = null;
            select.enabled = false;
        }

        /// <summary>
        /// Only highlights the card; it does not link a slot, so IsOn stays false.
        /// </summary>
        public void ForceOn() {
            IsForce = true;
            select.enabled = true;
        }

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Left) {
                if (IsForce) { return; }
                if (IsOn) {
                    Singleton<EventManager>.Instance.QueueEvent(new NormalHeroOn(false, this));
                } else {
                    Singleton<EventManager>.Instance.QueueEvent(new NormalHeroOn(true, this));
                }
            } else if (eventData.button == PointerEventData.InputButton.Right) {
                // Closes the hover attribute panel first so it does not sit on top of the info
                // view.
                Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(false, null));
                Singleton<EventManager>.Instance.QueueEvent(new HeroInfoEvent(this));
            }
        }

        public void OnPointerEnter(PointerEventData eventData) {
            Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(true, Info));
        }

        public void OnPointerExit(PointerEventData eventData) {
            Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(false, null));
        }
    }
}
