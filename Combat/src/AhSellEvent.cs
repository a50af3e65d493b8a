/*
 * Game event wrapping a SellItem; the property can be set only from inside the class.
 */
using UnityEngine;

public class AhSellEvent : GameEvent
{
    public AhSellEvent(SellItem Sell)
    {
        this.Sell = Sell;
    }
    public SellItem Sell { get; private set; }
}
