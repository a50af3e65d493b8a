/*
 * Lists the consumable items in the user's bag for a chosen rat and feeds one of them. GetFood
 * opens the panel, remembers the rat and fills the list from the server. Picking a food raises a
 * UseFood event, which Feed turns into a feed request; after that the rat union view and timers
 * are refreshed and the panel closes.
 */
using System.Collections.Generic;
using View;
using UnityEngine;
using UnityEngine.UI;

public class FeedRat : MonoBehaviour
{
    private RatUI ratUI;
    /// <summary>
    /// Set by GetFood; Feed reads its Type, so GetFood must run before any UseFood event arrives.
    /// </summary>
    public RatItem CurrentRat { get; private set; }

    public Transform content;
    public Transform foodItem;
    public Text Null;

    public Button close;
    private List<FoodItem> foods = new List<FoodItem>();

    void Start()
    {
        ratUI = Singleton<UIManager>.Instance.Get<RatUI>();
        close.onClick.AddListener(Close);
        Singleton<EventManager>.Instance.AddListener<UseFood>(Feed);
    }

    public void GetFood(RatItem rat)
    {
        gameObject.SetActive(true);
        CurrentRat = rat;
        // Hidden first, then shown again if the reply has no items or none of them is consumable.
        Null.enabled = false;

        HttpManager.Post<List<VUserItem>>(GameConfig.ItemQuery, new VItemQuery(View.ItemStatus.Bag), (items) =>
        {
            // Clears rows left from a previous call before filling.
            Delete();
            if (items == null || items.Count == 0)
            {
                Null.enabled = true;
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                VUserItem userItem = items[i];
                VItem item = GameManager.Instance.GetItem(userItem.itemId);
                // Only consumable bag items become food rows.
                if (item.category != Category.consume)
                    continue;
                Transform trans = Life.VillageController.Pool.Spawn(foodItem, content);
                FoodItem food = trans.GetComponent<FoodItem>();
                food.SetFood(userItem);

                foods.Add(food);
            }
            if (foods.Count <= 0)
            {
                Null.enabled = true;
            }
        });
    }

    public void Feed(UseFood food)
    {
        FoodItem foodItem = food.Food;
        HttpManager.Post(GameConfig.RatFeed, new View.FeedRat(foodItem.UserItem.id, CurrentRat.Type), () =>
        {
            // Redraws the rat union view with the farm facility type once the server accepts the
            // feed.
            ratUI.PostRatUnion(false, View.FacilityType.farm);
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
            Singleton<EventManager>.Instance.QueueEvent(new ReGetTimeEvent()); // the hall's gathering timer too
            Close();
        });
    }

    public void Delete()
    {
        for (int i = 0; i < foods.Count; i++)
        {
            foods[i].Delete();
        }
        foods.Clear();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
