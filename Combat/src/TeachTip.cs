/*
 * A tutorial hint that reveals itself on hover. SetData looks up the text by key plus the
 * upper-cased GameObject name and copies it into both Text fields. Hovering hides bg and shows
 * flash and tip0; leaving reverses this.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TeachTip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image bg;
    public Image flash;
    public Text tip0;
    public Text tip1;

    public string key;
    /// <summary>
    /// The getter reads flash.enabled, so the components themselves hold the shown state.
    /// </summary>
    private bool IsShow
    {
        set
        {
            bg.enabled = !value;
            flash.enabled = value;
            tip0.gameObject.SetActive(value);
        }
        get
        {
            return flash.enabled;
        }
    }

    private void Start()
    {
        IsShow = false;
        SetData();
    }

    public void SetData()
    {
        // Example: a key of "TIP_" on an object named "bag" looks up "TIP_BAG".
        var content = StringExtends.ParseLine(Localizer.GetText(key + name.ToUpper()));
        tip1.text = content;
        tip0.text = content;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        IsShow = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsShow = false;
    }
}
