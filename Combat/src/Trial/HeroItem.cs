/*
 * Shows one owned hero as a clickable portrait and publishes its interactions as queued events.
 * SetData binds the owned hero and its definition and loads the head sprite. Hovering shows or
 * hides the attribute tip. A left click reports a selection, and a right click closes the tip
 * before asking for the detail view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class HeroItem : MonoBehaviour, IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler
    {
        public RawImage icon;

        public Image choose;


        public VUserHero UserHero { get; private set; }

        public VHero Info { get; private set; }

        public bool IsChoose
        {
            get
            {
                return choose.enabled;
            }
            set
            {
                choose.enabled = value;
            }
        }

        private void Start()
        {

        }

        public void SetData(VUserHero vUserHero)
        {
            UserHero = vUserHero;
            Info = GameManager.Instance.GetHero(vUserHero.heroId);
            // The bundle name includes the hero id, and the head sprite is picked inside that
            // bundle.
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + Info.id, SpriteType.head.ToString(), icon);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Singleton<EventManager>.Instance.QueueEvent(new TrialHeroClick(this));
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                // The attribute tip is closed before the info event is queued, so listeners handle
                // the two in that order.
                Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(false, null));
                Singleton<EventManager>.Instance.QueueEvent(new HeroInfoEvent(this));
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(true, Info));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new HeroAttrEvent(false, null));
        }

        public void Delete()
        {
            // The portrait goes back to the shared pool instead of being destroyed.
            TrialController.Pool.Despawn(this.transform, TrialController.Pool.group);
        }
    }

}
