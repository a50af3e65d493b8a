/*
 * Event read by MouseTip: the parameterless constructor means hide, and the other means show the
 * content at a position. Neither constructor sets Terms, so it stays null.
 */
using UnityEngine;

public class MouseTipEvent : GameEvent
{

    public MouseTipEvent()
    {
        IsShow = false;
    }
    public MouseTipEvent(string content, Vector3 position)
    {
        IsShow = true;
        Content = content;
        Position = position;
    }

    public bool IsShow
    {
        get;
        private set;
    }

    public Vector3 Position
    {
        get;
        private set;
    }

    public string Content
    {
        get;
        private set;
    }

    public System.Collections.Generic.List<int> Terms
    {
        get;
        private set;
    }
}
