using DG.Tweening;
using UnityEngine;

namespace BigMap
{
    /// <summary>
    /// World map camera: moves over a chosen area and back to where it started.
    /// </summary>
    public class CameraMove : Singleton<CameraMove>
    {
        private Vector3 initPosition;

        private void Awake()
        {
            initPosition = transform.position;
        }

        public void MoveCamera(Vector3 pos)
        {
            transform.DOMove(new Vector3(pos.x, pos.y, initPosition.z), 0.5f);
        }

        public void ResetCamera()
        {
            transform.DOMove(initPosition, 0.5f);
        }
    }
}
