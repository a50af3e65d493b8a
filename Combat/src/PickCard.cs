using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the gathering rewards as face-down cards (pooled CardItem) that the player flips one by one.
/// </summary>
public class PickCard : MonoBehaviour
{
    public Transform content;
    public Transform cardItem;
    public Button close;
    private List<CardItem> cards = new List<CardItem>();

    void Awake()
    {
        close.onClick.AddListener(() => gameObject.SetActive(false));
    }

    public void SetCard(List<View.RItem> items)
    {
        gameObject.SetActive(true);
        // Cards of an earlier gathering go back to the pool first.
        foreach (CardItem card in cards)
            card.Hide();
        cards.Clear();
        foreach (View.RItem item in items)
        {
            CardItem card = Life.VillageController.Pool.Spawn(cardItem, content).GetComponent<CardItem>();
            card.SetData(item.id, item.num);
            cards.Add(card);
        }
    }
}
