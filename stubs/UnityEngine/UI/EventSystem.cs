// Stand-in for Unity's UnityEngine.EventSystems (engine is not available here): pointer events, raycasts, ExecuteEvents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1
        }

        public InputButton button { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        internal static GameObject dragged; // carried under the pointer while a drag is released

        // What is under the pointer, front to back: the object the event hit first (when something covers the
        // pointer's object), the object being dragged, then the object the host says is under the pointer and its
        // ancestors (their rects hold it).
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var hits = Chain(Host.PointerOver);
            if (dragged != null && dragged.activeInHierarchy && !hits.Contains(dragged)) hits.Insert(0, dragged);
            var top = eventData.pointerCurrentRaycast.gameObject;
            if (top != null && top.activeInHierarchy && !hits.Contains(top)) hits.Insert(0, top);
            raycastResults.Clear();
            raycastResults.AddRange(hits.Select(g => new RaycastResult { gameObject = g }));
        }

        // g and its ancestors, when g is alive and active.
        internal static List<GameObject> Chain(GameObject g)
        {
            var list = new List<GameObject>();
            for (var t = g != null && g.activeInHierarchy ? g.transform : null; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit((PointerEventData)d);

        // Calls the function on each active and enabled component of target that handles T; an exception is
        // logged and the others still run. True if there was a handler.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try
                {
                    functor(h, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        static List<T> Handlers<T>(GameObject g) => g == null ? new List<T>()
            : g.components.Where(c => c is T && Object.Alive(c) && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();

        // The first object from root upwards that handles T.
        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        internal static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var g = GetEventHandler<T>(root);
            Execute(g, eventData, functor);
            return g;
        }
    }
}
