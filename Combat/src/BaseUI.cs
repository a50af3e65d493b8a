using UnityEngine;

/// <summary>
/// Base of the game's panels; it adds nothing, panels are told apart by their type.
/// </summary>
public class BaseUI : MonoBehaviour
{
}
