using UnityEngine;
/// <summary>
/// UI第一次进入的数据
/// </summary>
[System.Serializable]
public class UIFirstData
{
    /// <summary>
    /// Sets the flag explicitly.
    /// </summary>
    public UIFirstData(bool isFirst)
    {
        this.isFirst = isFirst;
    }

    /// <summary>
    /// Leaves isFirst at true from its field initializer.
    /// </summary>
    public UIFirstData()
    {
    }
    /// <summary>
    /// 是否是第一次
    /// </summary>
    public bool isFirst = true;
}
