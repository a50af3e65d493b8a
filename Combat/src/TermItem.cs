/*
 * Shows one term as a UI entry: SetData writes the localized name and description as rich text and
 * sizes the entry to fit, GetHeight reports that height, and Hide or Delete take the entry away.
 */
using UnityEngine;
using UnityEngine.UI;
using View;

public class TermItem : MonoBehaviour
{
    private RectTransform thisRect;
    private Text info;
    private RectTransform infoRect;

    public float GetHeight => thisRect.sizeDelta.y;

    public void Awake()
    {
        thisRect = GetComponent<RectTransform>();
        info = GetComponentInChildren<Text>();
        infoRect = info.GetComponent<RectTransform>();
    }

    private void Start()
    {
    }

    public void SetData(VTerm vTerm)
    {
        gameObject.SetActive(true);
        // Caches the component references again before they are used below.
        Awake();
        string str = string.Empty;
        str += $"<size=20><color={"#FF6529FF"}>{Localizer.To(vTerm.name)}</color></size>：";
        str += $"<color={"#2BA7FFFF"}>{Localizer.To(vTerm.desc).ParseLine()}</color>";
        info.text = str;
        // Adds a 20-unit margin on each axis; text with a preferred height of 40 gives an entry 60
        // high.
        thisRect.sizeDelta = new Vector2(infoRect.sizeDelta.x + 20, info.preferredHeight + 20);
        infoRect.anchoredPosition = Vector3.zero;
    }

    public void Delete()
    {
        DestroyImmediate(gameObject);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
