/*
 * Recolours the Text under this UI object on pointer events. A left-button press sets clickColor
 * and release restores the colour read in Awake. Hover enter sets enterColor and exit restores
 * that same colour. Each behaviour has its own flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEffect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Color clickColor = Color.black;
    public Color enterColor = Color.white;
    public bool isUseClick;
    public bool isUseEnter;

    private Color defaultColor;

    private Text text;

    private void Awake()
    {
        // The Text and its starting colour are fetched only when a flag is already on, so the
        // flags must be set before Awake. Releasing the button while still hovering restores the
        // default colour, not enterColor.
        if (isUseClick || isUseEnter)
        {
            text = this.GetComponentInChildren<Text>();
            this.defaultColor = this.text.color;
        }
    }

    void Start()
    {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left && isUseClick)
        {
            this.text.color = this.clickColor;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left && isUseClick)
        {
            this.text.color = this.defaultColor;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isUseEnter)
            this.text.color = this.enterColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isUseEnter)
            this.text.color = this.defaultColor;
    }
}
