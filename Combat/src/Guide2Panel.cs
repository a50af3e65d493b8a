/*
 * Acts as a full-screen input catcher for a guided tutorial. It takes left-button clicks, presses
 * and releases, raycasts everything under the pointer and passes the event on only to the one
 * object Guide2Controller allows: clickObj for clicks, dragObj for press and release. A passed-on
 * click also starts the inherited IENext coroutine. A passed-on release looks at where dragObj
 * ended up and moves Guide2Controller a step forward or back. Next, reached through the GuideUI
 * base, always advances Guide2Controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Combat;
public class Guide2Panel: GuideUI,IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public override void Next()
    {
        Singleton<Guide2Controller>.Instance.NextAction();
    }

    #region 鼠标事件

    public void PassClickEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        var results = new List<RaycastResult>();
        // RaycastAll fills results with every hit under the pointer, sorted nearest first, so the
        // loop walks from the top object downward.
        EventSystem.current.RaycastAll(data, results);
        // target is the top hit, normally this panel itself. It is skipped so the event is never
        // sent back to the catcher.
        var target = data.pointerCurrentRaycast.gameObject;
        for (var i = 0; i < results.Count; i++)
        {
            // The scan stops at an object named RoundAll, so a clickObj lying below it never
            // receives the click.
            if (results[i].gameObject.name == "RoundAll")
            {
                break;
            }

            if (target != results[i].gameObject)
            {
                if (results[i].gameObject == Singleton<Guide2Controller>.Instance.clickObj)
                {
                    // While a hero is acting the click is dropped entirely: nothing is forwarded
                    // and no step change starts.
                    if (Singleton<CombatController>.Instance.HeroInAction)
                        break;
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    StartCoroutine(IENext());
                    break;
                }
            }
        }
    }

    //Drag事件透传 Down Up
    public void PassDragEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        var target = data.pointerCurrentRaycast.gameObject;

        for (var i = 0; i < results.Count; i++)
        {
            if (target != results[i].gameObject)
            {
                if (results[i].gameObject == Singleton<Guide2Controller>.Instance.dragObj)
                {
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    // One method serves both press and release. Comparing the delegate with
                    // pointerUpHandler keeps the step decision to the release only.
                    if (ExecuteEvents.pointerUpHandler.Equals(function))
                    {
                        // A card left under a parent named Discards is destroyed at once and the
                        // controller steps back, so the drag step is set up again.
                        if (Singleton<Guide2Controller>.Instance.dragObj.transform.parent.name == "Discards")
                        {
                            DestroyImmediate(Singleton<Guide2Controller>.Instance.dragObj);
                            Singleton<Guide2Controller>.Instance.dragObj = null;
                            Singleton<Guide2Controller>.Instance.LastAction();
                        }
                        else
                        {
                            // Otherwise the drop advances only if the card is now the first child
                            // of its parent. Any other position also steps back.
                            if (Singleton<Guide2Controller>.Instance.dragObj.transform.GetSiblingIndex() == 0)
                            {
                                Singleton<Guide2Controller>.Instance.NextAction();
                            }
                            else
                            {
                                Singleton<Guide2Controller>.Instance.LastAction();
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
