using UnityEngine;

namespace Combat
{
    /// <summary>
    /// The in-battle settings panel opened by FightUI. Its contents come with their own issue.
    /// </summary>
    public class GameSetting : MonoBehaviour
    {
    }
}
