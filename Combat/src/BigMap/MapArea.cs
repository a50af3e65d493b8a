/*
 * Handles one clickable map region. Hovering highlights it and posts its localized name to the map
 * tip, and a left click toggles selection through the shared MapController, moving the camera in
 * or back and posting a SelectArea event that cities listen for. While any area is selected, hover
 * handlers on every area return early, so the highlight from the hover before the click stays
 * until the area is recovered. The object's name must parse as an integer, because it keys both
 * the text lookup and the checkpoint list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

namespace BigMap {
    public class MapArea : MapEnter, IPointerClickHandler {
        private int id;
        public string ShowS { get; private set; }
        public List<Checkpoint> checkpoints = new List<Checkpoint>();
        private Image[] child;

        public override void Start() {
            base.Start();
            id = int.Parse (name);
            ShowS = Localizer.GetText (("MAP_AREA_" + id));
            checkpoints = GameManager.Instance.GetCheckpoints (id);
            // The array also holds this object's own Image, which EnableChild skips.
            child = GetComponentsInChildren<Image> ();
            // Child images start unclickable, so the cities inside an area cannot be clicked until
            // the area is selected.
            EnableChild (false);
        }

        public void OnPointerClick(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Left) {
                if (MapController.Instance.IsChoose) {
                    // Any click while an area is selected deselects, even a click on another area.
                    // Only a different area is recovered here; the clicked area keeps its
                    // highlight until the pointer leaves, because IsChoose is false by then.
                    if (MapController.Instance.CurrentArea != this) {
                        MapController.Instance.CurrentArea.Recover ();
                        MapController.Instance.CurrentArea.EnableChild (false);
                    }

                    MapController.Instance.UnSelectArea ();
                    CameraMove.Instance.ResetCamera ();
                    EnableChild (false);
                    EventManager.Instance.QueueEvent (new SelectArea (false));
                } else {
                    MapController.Instance.SelectArea (this);
                    CameraMove.Instance.MoveCamera (transform.position);
                    EnableChild (true);
                    EventManager.Instance.QueueEvent (new SelectArea (true, checkpoints, this));
                    EventManager.Instance.QueueEvent (new MapShowEvent(false, string.Empty)); 
                }
            }
        }

        public override void Flash(){
            // The raycaster marks the area as already raised, so repeated enters add no second
            // canvas and replay no sound.
            if (GetComponent<GraphicRaycaster>()){
                return;
            }

            // An overriding canvas with sorting order 1 draws the area above its siblings, and the
            // raycaster lets it keep receiving pointer events on that canvas.
            Canvas canvas = gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;
            gameObject.AddComponent<GraphicRaycaster>();
            GameManager.Instance.PlaySound("building-enter");
            base.Flash();
        }

        public override void Recover(){
            // Destroy takes effect at the end of the frame, so a Flash in the same frame still
            // finds the old raycaster and returns early.
            Destroy (GetComponent<GraphicRaycaster>());
            Destroy (GetComponent<Canvas>());
            base.Recover ();
        }

        public override void OnPointerEnter(PointerEventData eventData) {
            if (MapController.Instance.IsChoose) {
                return;
            }
            Flash();
            EventManager.Instance.QueueEvent (new MapShowEvent (true, ShowS));
        }

        public override void OnPointerExit(PointerEventData eventData) {
            if (MapController.Instance.IsChoose) {
                return;
            }
            Recover();
            EventManager.Instance.QueueEvent (new MapShowEvent (false, string.Empty));
        }

        /// <summary>
        /// Only child images are toggled; the area's own image stays a raycast target whether the
        /// area is selected or not.
        /// </summary>
        private void EnableChild(bool enbale = true) {
            for(int i = 0; i < child.Length; i++) {
                if (child[i].transform == transform) continue;
                child[i].raycastTarget = enbale;
            }
        }
    }
}
