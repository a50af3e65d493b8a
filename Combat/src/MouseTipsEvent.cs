/*
 * Message for the hover tooltips: Type picks the receiver, with MouseTipsCommon acting only on 1
 * and MouseTipsName only on 2. IsShow false means hide, and S with the optional Terms ids is the
 * content.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseTipsEvent : GameEvent
{
    /// <param name="Type">类型 ：1 常见的2 文本</param>
    /// <param name="IsShow">是否显示</param>
    public MouseTipsEvent(int Type, bool IsShow = false, string S = "", List<int> Terms = null)
    {

        this.Type = Type;
        this.IsShow = IsShow;
        this.S = S;
        this.Terms = Terms;

    }

    public int Type
    {
        get;
        private set;
    }

    public bool IsShow
    {
        get;
        private set;
    }

    public string S
    {
        get;
        private set;
    }

    public List<int> Terms
    {
        get;
        private set;
    }
}
