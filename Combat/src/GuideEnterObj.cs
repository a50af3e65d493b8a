/*
 * A hover zone for the tutorial's hover steps. The first time the pointer enters it after
 * SetShow(true), it finds Guide3Controller.enterObj under the pointer, forwards the enter event to
 * it and advances the tutorial.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class GuideEnterObj : MonoBehaviour , IPointerEnterHandler
{
    /// <summary>
    /// Latches after one successful forward so later enters do nothing. SetShow(true) resets it.
    /// </summary>
    private bool isEnter;
    void Start()
    {
        
    }

    public void SetShow(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (isShow)
        {
            isEnter = false;
        }
    }

    public void PassEnterEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        var results = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        // The top hit, normally this zone, is skipped.
        var target = data.pointerCurrentRaycast.gameObject;
        for (var i = 0; i < results.Count; i++)
        {
            if (target != results[i].gameObject)
            {
                if (results[i].gameObject == Singleton<Guide3Controller>.Instance.enterObj)
                {
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    Singleton<Guide3Controller>.Instance.NextAction();
                    // Set only when enterObj was found. If the pointer entered with nothing
                    // matching beneath, the next enter tries again.
                    isEnter = true;
                    break;
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isEnter)
        {
            PassEnterEvent(eventData, ExecuteEvents.pointerEnterHandler);
      
        }

    }
}
