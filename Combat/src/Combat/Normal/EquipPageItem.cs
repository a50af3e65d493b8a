/*
 * A clickable entry in the list of equipment pages. It shows the page name and a highlight that
 * doubles as its selected state. A left click queues a PageItemClick event carrying this item
 * rather than acting directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Combat.Normal {
    public class EquipPageItem : MonoBehaviour, IPointerClickHandler {
        public Text Name;
        public Image choose;
        /// <summary>
        /// Selection lives only in whether the highlight image is enabled, so hiding that image
        /// also clears the selection.
        /// </summary>
        public bool IsChoose {
            get { return choose.enabled; }
            set { choose.enabled = value; }
        }
        public View.VEquipPage EquipPage { get; private set; }

        public void SetData(View.VEquipPage equipPage) {
            EquipPage = equipPage;
            Name.text = equipPage.name;
            // Every freshly filled item starts unselected; the caller highlights the current page
            // afterwards.
            IsChoose = false;
        }

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Left) {
                Singleton<EventManager>.Instance.QueueEvent(new PageItemClick(this));
            }
        }
        public void Delete() {
            DestroyImmediate(gameObject);
        }
    }
}
