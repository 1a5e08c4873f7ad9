using System;
using System.Collections.Generic;

/// <summary>
/// Synchronous publish/subscribe by event type. A listener is removed by its delegate from
/// every type it listens to.
/// </summary>
public static class EventsBus
{
    private static readonly Dictionary<Type, List<Action<IEvent>>> _listeners = new Dictionary<Type, List<Action<IEvent>>>();

    public static void AddEventListener(Type eventType, Action<IEvent> listener)
    {
        List<Action<IEvent>> listeners;
        if (!_listeners.TryGetValue(eventType, out listeners))
        {
            listeners = new List<Action<IEvent>>();
            _listeners.Add(eventType, listeners);
        }
        listeners.Add(listener);
    }

    public static void RemoveEventListener(Action<IEvent> listener)
    {
        foreach (var listeners in _listeners.Values)
        {
            listeners.RemoveAll(l => l == listener);
        }
    }

    /// <summary>
    /// Calls the listeners of the event's type at once; those added or removed meanwhile take
    /// effect from the next publish.
    /// </summary>
    public static void Publish(IEvent e)
    {
        List<Action<IEvent>> listeners;
        if (!_listeners.TryGetValue(e.GetType(), out listeners))
        {
            return;
        }
        foreach (var listener in listeners.ToArray())
        {
            listener(e);
        }
    }
}
