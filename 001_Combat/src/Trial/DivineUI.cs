using UnityEngine;

namespace Trial
{
    /// <summary>
    /// The divine card screen. Its contents come with their own issue.
    /// </summary>
    public class DivineUI : MonoBehaviour
    {
    }
}
