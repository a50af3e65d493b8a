/*
 * Game event with no data, so the event's type alone is the signal.
 */
using UnityEngine;

public class AhSetEvent : GameEvent
{
    public AhSetEvent()
    {

    }
}
