/*
 * Shows the bottom map tip with the event's text when a MapShowEvent asks to show it, and
 * otherwise hides it; the old text is left in place but hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BigMap {
    public class MapTips : MonoBehaviour {
        public GameObject tipBottom;
        public Text tip;

        private void Start() {
            EventManager.Instance.AddListener<MapShowEvent> (Show, true);
        }

        public void Show(MapShowEvent mapTipEvent) {
            if (mapTipEvent.IsShow) {
                tipBottom.SetActive (true);
                tip.text = mapTipEvent.S;
            } else {
                tipBottom.SetActive (false);
            }
        }
    }
}
