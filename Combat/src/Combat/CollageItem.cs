/*
 * A draggable tile carries one Collage value and trades places with other ICollageHandler targets
 * when dropped. A press starts the drag, records the handler the tile sits over and raises its
 * draw order. Update makes it follow the mouse. On release it is handed to the handler under the
 * pointer, then snapped back to its start position and original order. As a handler itself, it
 * swaps parent and sibling index with a tile dropped onto it.
 */
using Combat;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Combat 
{
    public class CollageItem : MonoBehaviour, ICollageHandler, IPointerDownHandler, IPointerUpHandler
    {
        public RawImage icon;
        public Image flashImage;
        public Collage collage { get; private set; }

        Canvas _canvas;

        Vector3 _dragPos;
        Transform oldParent;
        int _initOrder;
        public bool isDraging;

        void Awake()
        {
            _canvas = GetComponent<Canvas>();
            // The order is saved so OnPointerUp can restore it after a drag raises it to 3.
            _initOrder = _canvas.sortingOrder;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (this.isDraging)
            {
                this.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // The local z is zeroed after conversion so the tile stays in its parent's plane
                // while it follows the mouse.
                var localPos = this.transform.localPosition;
                localPos.z = 0;
                this.transform.localPosition = localPos;
            }
        }

        public void SetCollage(Collage collage = Collage.None)
        {
            // A random pick is made only for None; an explicit value is kept, but the
            // shieldToSword rule below still applies to it.
            if (collage == Collage.None)
            {
                if (CombatController.Instance.randToHeart)
                {
                    collage = Collage.Heart;
                }
                else
                {
                    // Random.Range with ints excludes its upper bound, so with N members it draws
                    // 0 through N−2 and casts that number to Collage.
                    int length = Enum.GetValues(typeof(Collage)).Length - 1;

                    collage = (Collage)UnityEngine.Random.Range(0, length);
                }
            }
            if (CombatController.Instance.shieldToSword && collage == Collage.Shield)
            {
                collage = Collage.Sword;
            }
            this.collage = collage;
            Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE, collage.ToString(), this.icon);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A drag starts only in Normal mode and only with the left button.
            if (CombatController.Instance.Mode != OpMode.Normal || eventData.button != PointerEventData.InputButton.Left)
                return;

            this.isDraging = true;
            this.oldParent = null;
            var list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, list);
            // The first handler under the pointer other than this tile is remembered as oldParent,
            // so releasing over it again does not cause a swap.
            foreach (var item in list)
            {
                var handler = item.gameObject.GetComponent(typeof(ICollageHandler)) as ICollageHandler;
                if (handler != null && item.gameObject != this.gameObject)
                {
                    this.oldParent = item.gameObject.transform;
                    break;
                }
            }

            // Order 3 draws the tile above its neighbours while it is dragged.
            _canvas.sortingOrder = 3;

            _dragPos = this.transform.position;

         

        }


        public void OnPointerUp(PointerEventData eventData)
        {
            if (!isDraging)
                return;

            var list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, list);

            //如果鼠标下面是可以交换的物体，就交换
            foreach (var item in list)
            {
                var handler = item.gameObject.GetComponent(typeof(ICollageHandler)) as ICollageHandler;
                if (handler != null)
                {
                    if (item.gameObject != this.gameObject)
                    {
                        // Only the first handler that is not this tile counts, and dropping back
                        // on the starting handler stops the loop without a swap.
                        if (item.gameObject.transform != oldParent)
                        {
                            handler.Handle(this.transform);
                        }
                        break;
                    }
                }
            }

            // The tile returns to its drag-start position whether or not a swap happened.
            this.transform.position = _dragPos;
            _canvas.sortingOrder = _initOrder;

            isDraging = false;
        }

        public void Flash(bool enable)
        {
            this.flashImage.enabled = enable;
        }

        public void Handle(Transform targetT)
        {
            // For example, if this tile is at index 2 under A and the target is at index 0 under
            // B, this tile ends at index 0 under B and the target at index 2 under A.
            var parent = this.transform.parent;
            var index = this.transform.GetSiblingIndex();
            this.transform.SetParent(targetT.parent);
            this.transform.SetSiblingIndex(targetT.GetSiblingIndex());

            targetT.SetParent(parent);
            targetT.SetSiblingIndex(index);
        }

      
    }
}
