/*
 * Provides the base hover effect for map markers. Entering swaps the Image to the target sprite
 * and tweens the scale up by 0.1 over half a second, and leaving restores the original sprite and
 * scale. Subclasses override the handlers to gate these effects.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BigMap {
    public class MapEnter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
        protected Image icon;
        private Sprite source;
        public Sprite target;
        private float startScale;

        public virtual void Start() {
            icon = GetComponent<Image> ();
            // Pixels with alpha below 0.1 ignore raycasts, so transparent parts of the shape do
            // not catch hovers.
            icon.alphaHitTestMinimumThreshold = 0.1f;
            source = icon.sprite;
            startScale = transform.localScale.x;
        }

        public virtual void Flash() {
            icon.sprite = target;
            this.transform.DOScale(startScale + 0.1f, 0.5f);
        }

        public virtual void Recover() {
            icon.sprite = source;
            this.transform.DOScale(startScale, 0.5f);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) {
            Flash ();
        }

        public virtual void OnPointerExit(PointerEventData eventData) {
            Recover ();
        }
    }
}
