using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Trial
{
    /// <summary>
    /// The card draw screen: one CardItem per drawn card, in draw order; the clicked card is played.
    /// </summary>
    public class CardUI : MonoBehaviour
    {
        public Transform content;
        public CardItem cardItem;

        void Awake()
        {
            Singleton<EventManager>.Instance.AddListener<CardItemClick>(UseCard, true);
        }

        // A method of this object, so the listener goes with it when the scene is left.
        void UseCard(CardItemClick click)
        {
            Singleton<TrialUI>.Instance.UseCard(click.Card);
        }

        public void SetCard(List<View.Card> cards)
        {
            // The old cards go at once, so each new card's sibling index is its draw index.
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(content.GetChild(i).gameObject);
            }
            foreach (View.Card card in cards)
            {
                Instantiate(cardItem, content).SetData(card);
            }
        }
    }

    /// <summary>
    /// One drawn card; its sibling index is the draw index the server expects.
    /// </summary>
    public class CardItem : MonoBehaviour, IPointerClickHandler
    {
        public Text Name;

        public View.Card Card { get; private set; }

        public void SetData(View.Card card)
        {
            Card = card;
            Name.text = Localizer.GetText("TRIAL_CARD_" + card.ToString().ToUpper());
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Singleton<EventManager>.Instance.QueueEvent(new CardItemClick(this));
            }
        }
    }
}
