/*
 * Passes left clicks on the guide overlay through to the object underneath, but only when that
 * object is the controller's current ClickObj; the forwarded click then advances the guide to its
 * next step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 引导1界面类
/// </summary>
public class Guide1Panel : GuideUI, IPointerClickHandler
{
    public override void Next()
    {
        Singleton<Guide1Controller>.Instance.NextAction();
    }

    public void PassClickEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        // RaycastAll gathers every object under the pointer, so the overlay itself (obj) can be
        // skipped and the objects below it checked.
        EventSystem.current.RaycastAll(data, results);
        GameObject obj = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; i++)
        {
            // A hit named "RoundAll" ends the search before anything is forwarded.
            if (results[i].gameObject.name == "RoundAll")
            {
                return;
            }
            if (obj != results[i].gameObject)
            {
                if (results[i].gameObject == Singleton<Guide1Controller>.Instance.ClickObj)
                {
                    // While a hero is acting, the click is dropped and the step does not advance.
                    if (Combat.CombatController.Instance.HeroInAction)
                    {
                        return;
                    }
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    StartCoroutine(IENext());
                    break;
                }
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            PassClickEvent(eventData, ExecuteEvents.pointerClickHandler);
        }
    }
}
