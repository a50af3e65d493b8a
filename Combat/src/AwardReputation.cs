/*
 * Shows a faction reputation reward as an icon loaded by faction name plus a count, with a
 * localized hover tip built from that name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AwardReputation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage icon;
    public Text numT;

    public string Type { get; private set; }
    public virtual void Start ()
    {

    }
    public virtual void SetData (string type, int num)
    {
        icon.texture = Resources.Load<Texture> ("Image/Race/" + type);
        numT.text = num.ToString ();
        Type = type;
    }

    public virtual void OnPointerEnter (PointerEventData eventData)
    {
        // The tip joins two localized strings. For type "Elf" the first key is
        // "GLOBAL_PRESTIGE_ELF", and the generic prestige label follows it.
        string s = Localizer.GetText ("GLOBAL_PRESTIGE_" + Type.ToUpper ()) + Localizer.GetText ("GLOBAL_LABEL_PRESTIGE");
        EventManager.Instance.QueueEvent (new MouseTipsEvent (2, true, s));
    }

    public virtual void OnPointerExit (PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent (new MouseTipsEvent (2, false, string.Empty));
    }
}
