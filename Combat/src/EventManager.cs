using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide message queue: QueueEvent stores an event, Update hands the queued events out in order to
/// every handler registered for the event's exact type, in registration order.
/// </summary>
public class EventManager : Singleton<EventManager>
{
    private readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();
    private readonly Queue<GameEvent> queue = new Queue<GameEvent>();

    /// <summary>
    /// No caller ever removes a handler. The flag is accepted as callers pass it; delivery doesn't depend on it.
    /// </summary>
    public void AddListener<T>(Action<T> handler, bool flag = false) where T : GameEvent
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(typeof(T), out list))
        {
            list = new List<Delegate>();
            listeners.Add(typeof(T), list);
        }
        list.Add(handler);
    }

    public bool QueueEvent<T>(T e) where T : GameEvent
    {
        queue.Enqueue(e);
        return true;
    }

    /// <summary>
    /// Queues e and hands the queue out at once, for a caller that needs the handlers done before it goes on.
    /// </summary>
    public void TriggerEvent(GameEvent e)
    {
        QueueEvent(e);
        Update();
    }

    private void Update()
    {
        // Events queued by handlers during this pass wait for the next frame.
        for (int n = queue.Count; n > 0; n--)
        {
            GameEvent e = queue.Dequeue();
            List<Delegate> list;
            if (!listeners.TryGetValue(e.GetType(), out list)) continue;
            foreach (Delegate handler in list.ToArray())
            {
                // Handlers of destroyed objects (left behind by a scene change) are dropped, not called.
                UnityEngine.Object owner = Owner(handler) as UnityEngine.Object;
                if (!ReferenceEquals(owner, null) && owner == null)
                {
                    list.Remove(handler);
                    continue;
                }
                try
                {
                    handler.DynamicInvoke(e);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException);
                }
            }
        }
    }

    /// <summary>
    /// The handler's object: its target, or the object a lambda's closure captured as `this`.
    /// </summary>
    private static object Owner(Delegate handler)
    {
        object target = handler.Target;
        var field = target == null ? null : target.GetType().GetField("<>4__this");
        return field != null ? field.GetValue(target) : target;
    }
}
