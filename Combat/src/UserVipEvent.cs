/*
 * Game event that reports a VIP flag through a public field.
 */
using UnityEngine;

public class UserVipEvent : GameEvent
{
    public bool isVip;
    public UserVipEvent(bool isVip)
    {
        this.isVip = isVip;
    }
}
