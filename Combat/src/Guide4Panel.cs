/*
 * Full-screen guide layer that takes left-button pointer events and forwards them only to the
 * object the guide controller currently allows. Clicks are raycast through to clickObj, after
 * which IENext is started. Pointer down and up go to dragObj, and on pointer up the card's new
 * parent decides whether the guide moves forward with NextAction or back with LastAction. Next
 * advances the controller one step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Combat;

public class Guide4Panel : GuideUI, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public override void Next()
    {
        Singleton<Guide4Controller>.Instance.NextAction();
    }
    /// <summary>
    /// Raycasts everything under the pointer, skips the panel's own hit, and stops at an object
    /// named RoundAll so nothing beneath it is reached.
    /// </summary>
    public void PassClickEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; ++i)
        {
            if (results[i].gameObject.name == "RoundAll")
                break;
            if (current != results[i].gameObject)
            {
                if (results[i].gameObject == Singleton<Guide4Controller>.Instance.clickObj)
                {
                    // While the hero is acting the click is dropped and the guide does not
                    // advance.
                    if (CombatController.Instance.HeroInAction)
                        break;
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    StartCoroutine(IENext());
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Unlike clicks there is no RoundAll stop; down and up are forwarded to dragObj wherever it
    /// lies in the hit list.
    /// </summary>
    public void PassDragEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; ++i)
        {
            if (current != results[i].gameObject)
            {
                if (results[i].gameObject == Singleton<Guide4Controller>.Instance.dragObj)
                {
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    // Only pointer up judges the drop; pointer down just starts the drag.
                    if (ExecuteEvents.pointerUpHandler.Equals(function))
                    {
                        if (Singleton<Guide4Controller>.Instance.dragSide == 1)
                        {
                            if (Singleton<Guide4Controller>.Instance.dragObj.transform.parent.name == "Discards")
                            {
                                Singleton<Guide4Controller>.Instance.NextAction();
                            }
                            else
                            {
                                Singleton<Guide4Controller>.Instance.LastAction();
                            }
                        }
                        else if (Singleton<Guide4Controller>.Instance.dragSide == -1)
                        {
                            // A -1 drag counts only if the card is back under Collages and that
                            // parent then holds exactly five children.
                            if (Singleton<Guide4Controller>.Instance.dragObj.transform.parent.name == "Collages" && Singleton<Guide4Controller>.Instance.dragObj.transform.parent.childCount == 5)
                            {
                                Singleton<Guide4Controller>.Instance.NextAction();
                            }
                            else
                            {
                                Singleton<Guide4Controller>.Instance.LastAction();
                            }
                        }
                    }
                    break;
                }
            }
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;
        PassClickEvent(eventData, ExecuteEvents.pointerClickHandler);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;
        PassDragEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;
        PassDragEvent(eventData, ExecuteEvents.pointerUpHandler);
    }
}
