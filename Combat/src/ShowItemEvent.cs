/*
 * Game event that pairs a show or hide flag with a UserItem and a count. Only Item is read-only;
 * isShow and num are public fields that can be changed.
 */
using UnityEngine;

public class ShowItemEvent : GameEvent
{
    public bool isShow;
    public int num;
    public ShowItemEvent(bool isShow,UserItem Item,int num)
    {
        this.isShow = isShow;
        this.Item = Item;
        this.num = num;
    }
    public UserItem Item{ get; private set; }
}
