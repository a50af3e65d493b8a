/*
 * Game event carrying a BoxItem in a public field that any holder can reassign.
 */
using UnityEngine;

public class BoxOpenEvent : GameEvent {

    public BoxOpenEvent(BoxItem boxItem)
    {
        this.boxItem = boxItem;
    }

    public BoxItem boxItem;
}
