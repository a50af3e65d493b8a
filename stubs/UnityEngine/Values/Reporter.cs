// Stand-in for the Reporter component of the Unity log-viewer plug-in (not available here): it draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
