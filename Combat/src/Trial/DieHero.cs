/*
 * Shows one fallen hero on the fete screen. SetData makes the slot visible and stores the hero's
 * view model, looked up by id through GameManager. It then loads the head image into icon and
 * writes the name. IsChoose mirrors the choose image's enabled state and is cleared in Start. A
 * left click selects nothing itself: it queues a DieHeroClick carrying this slot, so the listener
 * decides the choice.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Trial
{
    /// <summary>
    /// A fallen hero slot on the fete screen; a left click chooses it for the revive.
    /// </summary>
    public class DieHero : MonoBehaviour, IPointerClickHandler
    {
        public RawImage icon;
        public Text Name;
        public Image choose;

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
        public View.VHero VHero { get; private set; }

        private void Start()
        {
            IsChoose = false;
        }

        public void SetData(View.THero hero)
        {
            gameObject.SetActive(true);
            VHero = GameManager.Instance.GetHero(hero.id);
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + hero.id, "head", icon);
            Name.text = VHero.name;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Singleton<EventManager>.Instance.QueueEvent(new DieHeroClick(this));
            }
        }
    }
}
