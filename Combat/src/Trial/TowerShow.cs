/*
 * Shows one tower floor's label and card picture, and a localized tooltip on hover. Finished
 * floors show their card, while unfinished floors use the "None" image and the NONE text whatever
 * card was passed in.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace Trial
{
    public class TowerShow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Text floorT;
        public RawImage cardRaw;
        private bool isFinish;
        private Card card;

        void Start()
        {

        }

        public void SetData(int floor, bool isFinish, Card card = Card.Bonfire)
        {
            this.isFinish = isFinish;
            this.card = card;
            floorT.text = floor.ToString();
            // The texture is loaded from Resources using the card's enum name, so every `Card`
            // value that can appear needs an image with that exact name under `Image/TrialTower`.
            cardRaw.texture = Resources.Load<Texture>("Image/TrialTower/" + (isFinish ? card.ToString() : "None"));
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The tooltip key is the card name in upper case after `TRIAL_CARD_`, so
            // `Card.Bonfire` on a finished floor reads `TRIAL_CARD_BONFIRE`.
            string message = Localizer.GetText("TRIAL_CARD_" + (isFinish ? card.ToString().ToUpper() : "NONE"));
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(2, true, message, null));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(2, false, string.Empty, null));
        }
    }
}
