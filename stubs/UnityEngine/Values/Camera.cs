// Stand-in for Unity's UnityEngine.Camera (engine is not available here): orthographic screen-to-world mapping.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        // The first enabled camera; a scene's own camera is scene content the project doesn't hold,
        // so a blank "Main Camera" stands in when there is none.
        public static Camera main =>
            FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled)
            ?? new GameObject("Main Camera").AddComponent<Camera>();

        // Orthographic: the screen centre maps to the camera's position, the screen height to twice the size.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = orthographicSize * 2 / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * scale, c.y + (position.y - Screen.height / 2f) * scale, c.z + position.z);
        }
    }
}
