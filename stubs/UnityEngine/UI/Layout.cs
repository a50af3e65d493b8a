// Stand-in for Unity's UI layout and raycaster components (engine is not available here): settings only, no layout pass.
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public TextAnchor childAlignment { get; set; }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
