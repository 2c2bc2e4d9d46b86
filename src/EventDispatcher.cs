using System;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton that calls the listeners of a named event. A listener takes one
/// object and must be removed before its owner is destroyed.
/// </summary>
public class EventDispatcher
{
    private static EventDispatcher instance;

    private Dictionary<string, Action<object>> listeners = new Dictionary<string, Action<object>>();

    private EventDispatcher() { }

    public static EventDispatcher Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventDispatcher();
            }
            return instance;
        }
    }

    public void AddEventListener(string eventName, Action<object> listener)
    {
        Action<object> current;
        listeners.TryGetValue(eventName, out current);
        listeners[eventName] = current + listener;
    }

    public void RemoveEventListener(string eventName, Action<object> listener)
    {
        Action<object> current;
        if (listeners.TryGetValue(eventName, out current))
        {
            listeners[eventName] = current - listener;
        }
    }

    public void InvokeEvent(string eventName, object obj)
    {
        Action<object> current;
        if (listeners.TryGetValue(eventName, out current) && current != null)
        {
            current(obj);
        }
    }
}
