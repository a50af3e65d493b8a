/*
 * Shows a reward box icon and count for a box type number. While the pointer is over it, a
 * mouse-tip event with that type's localized name is queued, and leaving queues a hide event with
 * empty text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AwardBox : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage icon;
    public Text numT;

    public int Type { get; private set; }
    public virtual void Start ()
    {

    }
    public virtual void SetData (int type, int num)
    {
        Type = type;
        // The texture path is built from the type number, e.g. type 3 loads "Image/Box/3".
        icon.texture = Resources.Load<Texture> ("Image/Box/" + type);
        numT.text = num.ToString ();
    }

    public virtual void OnPointerEnter (PointerEventData eventData)
    {
        string s = string.Empty;
        switch (Type)
        {
            case 1:
                s = Localizer.GetText ("GLOBAL_BOX_NORMAL");
                break;

            case 2:
                s = Localizer.GetText ("GLOBAL_BOX_MIDDLE");
                break;

            case 3:
                s = Localizer.GetText ("GLOBAL_BOX_SENIOR");
                break;

            case 4:
                s = Localizer.GetText ("GLOBAL_BOX_VIP");
                break;

            // Types other than 1 to 4 leave the tip text empty, but the show event is still
            // queued.
            default:
                break;
        }

        EventManager.Instance.QueueEvent (new MouseTipsEvent (2, true, s));
    }

    public virtual void OnPointerExit (PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent (new MouseTipsEvent (2, false, string.Empty));
    }
}
