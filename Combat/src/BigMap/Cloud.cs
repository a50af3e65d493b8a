/*
 * Slides this object from the parent's origin back to its authored local position while the map's
 * start mask is shown, then hides the mask once the glide ends.
 */
using DG.Tweening;
using UnityEngine;

namespace BigMap {
    public class Cloud : MonoBehaviour {
        private Vector3 initPosition;

        // Use this for initialization
        private System.Collections.IEnumerator Start() {
            MapController.Instance.OpenMask (true);
            initPosition = transform.localPosition;
            transform.localPosition = Vector3.zero;
            yield return Move();
            MapController.Instance.OpenMask (false);
        }

        private System.Collections.IEnumerator Move() {
            // Each frame covers 20% of the remaining gap, so the motion eases out; it stops within
            // 0.1 units, measured in x and y only.
            while (Vector2.Distance(transform.localPosition, initPosition) > 0.1f) {
                transform.localPosition = Vector3.Lerp(transform.localPosition, initPosition, 0.2f);
                yield return 0;
            }
        }
    }
}
