using UnityEngine;

namespace BigMap
{
    /// <summary>
    /// World map camera: zooms to a chosen area and back. Its behaviour comes with a later issue.
    /// </summary>
    public class CameraMove : Singleton<CameraMove>
    {
        public void MoveCamera(Vector3 pos)
        {
        }

        public void ResetCamera()
        {
        }
    }
}
