/*
 * Game event exposing a UserItem through a public, writable field.
 */
using UnityEngine;

public class OperateItem : GameEvent
{
    public UserItem Item;
    public OperateItem(UserItem Item)
    {
        this.Item = Item;
    }
}
