/*
 * Catches left-button clicks, presses and releases across the screen during the Guide3Controller
 * tutorial. It raycasts everything under the pointer and passes the event only to the object the
 * controller currently allows: clickObj for clicks, dragObj for press and release. A passed-on
 * click starts the inherited IENext coroutine. A passed-on release checks where the dragged card
 * landed and calls NextAction or LastAction, which makes the controller advance or replay the step
 * before. Next, reached through the GuideUI base, advances the controller too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Combat;
public class Guide3Panel : GuideUI, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public override void Next()
    {
        Singleton<Guide3Controller>.Instance.NextAction();
    }

    #region 鼠标事件

    public void PassClickEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        // The top hit is normally this panel itself. It is skipped so the event never loops back
        // here.
        var target = data.pointerCurrentRaycast.gameObject;
        for (var i = 0; i < results.Count; i++)
        {
            // Hits below an object named RoundAll are never examined.
            if (results[i].gameObject.name == "RoundAll")
            {
                break;
            }

            if (target != results[i].gameObject)
            {
                if (results[i].gameObject == Singleton<Guide3Controller>.Instance.clickObj)
                {
                    // While a hero is acting the click is discarded and must be repeated later.
                    if (Singleton<CombatController>.Instance.HeroInAction)
                        break;
                    // Only the first matching hit receives the event, because the loop breaks
                    // right after.
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    StartCoroutine(IENext());
                    break;
                }
            }
        }
    }

    //Drag事件透传
    public void PassDragEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        var target = data.pointerCurrentRaycast.gameObject;

        for (var i = 0; i < results.Count; i++)
        {
            if (target != results[i].gameObject)
            {
                if (results[i].gameObject == Singleton<Guide3Controller>.Instance.dragObj)
                {
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    // Press and release share this method. Only the release, recognised by
                    // comparing the delegate, can change the step.
                    if (ExecuteEvents.pointerUpHandler.Equals(function))
                    {
                        // Dropping the card under Discards destroys it at once and clears dragObj
                        // before LastAction. LastAction replays the step before the drag step,
                        // whose endAction restores the hero and the monster's HP.
                        if (Singleton<Guide3Controller>.Instance.dragObj.transform.parent.name == "Discards")
                        {
                            DestroyImmediate(Singleton<Guide3Controller>.Instance.dragObj);
                            Singleton<Guide3Controller>.Instance.dragObj = null;
                            Singleton<Guide3Controller>.Instance.LastAction();
                        }
                        else
                        {
                            // The drop succeeds only when the card ends up as the first child of
                            // its parent. Any other index replays the previous step.
                            if (Singleton<Guide3Controller>.Instance.dragObj.transform.GetSiblingIndex() == 0)
                            {
                                Singleton<Guide3Controller>.Instance.NextAction();
                            }
                            else
                            {
                                Singleton<Guide3Controller>.Instance.LastAction();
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
        if (eventData.button == PointerEventData.InputButton.Left)
            PassClickEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
            PassDragEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
            PassDragEvent(eventData, ExecuteEvents.pointerUpHandler);
    }
    #endregion

}
