using System.Collections.Generic;
using UnityEngine;

namespace Trial
{
    /// <summary>
    /// The card draw screen: one CardItem per drawn card, in draw order.
    /// Its contents come with their own issue; for now the members are declared with default bodies.
    /// </summary>
    public class CardUI : MonoBehaviour
    {
        public void SetCard(List<View.Card> cards)
        {
        }
    }

    /// <summary>
    /// One drawn card; its sibling index is the draw index the server expects.
    /// </summary>
    public class CardItem : MonoBehaviour
    {
        public View.Card Card { get; private set; }
    }
}
