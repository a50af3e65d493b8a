// Stand-in for Unity's UnityEngine.Physics and RaycastHit (engine is not available here):
// a ray hits the object the host says is under the pointer.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            GameObject over = Host.PointerOver;
            hitInfo = new RaycastHit { transform = over ? over.transform : null };
            return over;
        }
    }
}
