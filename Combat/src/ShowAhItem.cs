/*
 * Holds a tooltip string for an auction item icon. Entering the icon queues a MouseTipsEvent that
 * shows the string, and leaving queues one with an empty string.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowAhItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string ShowS { get; private set; }

    public void SetData(string ShowS)
    {
        this.ShowS = ShowS;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, ShowS, null));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }
}
