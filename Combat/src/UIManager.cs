using UnityEngine;

/// <summary>
/// Finds a panel of the loaded scenes by type.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// The panel of type T, hidden ones included; null when there is none. Nothing is cached, so a panel of an
    /// unloaded scene is never handed out.
    /// </summary>
    public T Get<T>() where T : Component
    {
        return FindObjectOfType<T>();
    }
}
