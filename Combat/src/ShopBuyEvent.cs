/*
 * Game event that carries the ShopItem being bought in a public field.
 */
using UnityEngine;

public class ShopBuyEvent : GameEvent
{
    public ShopBuyEvent(ShopItem shopItem)
    {
        this.shopItem = shopItem;
    }
    public ShopItem shopItem;
}
