using UnityEngine;

/// <summary>
/// Scene-wide single instance of T, found lazily (subclasses keep their own Awake): the cached one while it
/// lives, else the one in the loaded scenes, else a new "(singleton) T" object kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is found again after a scene change.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("(singleton) " + typeof(T).ToString());
                    _instance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                }
            }
            return _instance;
        }
    }
}
