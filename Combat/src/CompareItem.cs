/*
 * Game event carrying an integer Type, read-only once it is constructed.
 */
using UnityEngine;

public class CompareItem : GameEvent
{
    public CompareItem(int Type)
    {
        this.Type = Type;
    }
    public int Type { get; private set; }
}
