/*
 * On pointer enter, queues a type-2 MouseTipsEvent carrying the localized text for key; on pointer
 * exit, queues a hide event of that same type.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class LanguageEnterTips : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string key;

    void Start()
    {
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        string text = Localizer.GetText(key);
        // Type 2 is the type MouseTipsName reacts to.
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(2, true, text, null));
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(2, false, string.Empty, null));
    }
}
