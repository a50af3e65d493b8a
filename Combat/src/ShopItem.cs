/*
 * Base for shop tiles. Its buy button queues a ShopBuyEvent carrying the tile, which
 * ShopUI.ShopBuy handles by subtype, and Delete returns the tile to the village pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public RawImage icon;
    public Text Name;
    public Text moneyNum;
    public Button buy;

    protected virtual void Start()
    {
        buy.onClick.AddListener(Buy);
    }

    public virtual string SetEnter()
    {
        return string.Empty;
    }

    protected virtual void Buy()
    {
        Singleton<EventManager>.Instance.QueueEvent(new ShopBuyEvent(this));
    }

    public void Delete()
    {
        Life.VillageController.Pool.Despawn(transform, Life.VillageController.Pool.group);
    }
}
