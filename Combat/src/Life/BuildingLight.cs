/*
 * Highlights a building image while the pointer is over it and plays a sound on enter and on
 * click. Its two label texts both get the text for "FEATURE_LABEL_" plus the object's name in
 * upper case, so an object named "Tavern" reads key FEATURE_LABEL_TAVERN.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using View;

namespace Life
{
    public class BuildingLight : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        private Image Light;
        private Text bottom;
        private Text show;

        void Awake()
        {
            Light = transform.Find("Light").GetComponent<Image>();
            bottom = transform.Find("Name").GetComponent<Text>();
            show = bottom.transform.Find("Text").GetComponent<Text>();
            // Pointer events fire only over pixels whose sprite alpha is at least 0.5, so the
            // transparent corners of the building don't react.
            GetComponent<Image>().alphaHitTestMinimumThreshold = 0.5f;
        }

        void Start()
        {
            Light.enabled = false;
            string text = Localizer.GetText("FEATURE_LABEL_" + name.ToUpper());
            bottom.text = show.text = text;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Light.enabled = true;
            GameManager.Instance.PlaySound("building-enter");
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Light.enabled = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            GameManager.Instance.PlaySound("building-click");
        }
    }
}
