/*
 * Game event that carries the BuyItem given to its constructor, readable through a getter-only
 * property.
 */
using UnityEngine;

public class AhBuyEvent : GameEvent
{
    public AhBuyEvent(BuyItem Buy)
    {
        this.Buy = Buy;
    }
    public BuyItem Buy { get; private set; }
}
