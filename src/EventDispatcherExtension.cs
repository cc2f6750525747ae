using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide events by EventID. A listener stays registered while its owner lives, active or not,
/// and is dropped once the owner is destroyed.
/// </summary>
public static class EventDispatcherExtension
{
    private class Listener
    {
        public MonoBehaviour owner;
        public Action<object> callback;
    }

    private static readonly Dictionary<EventID, List<Listener>> listeners = new Dictionary<EventID, List<Listener>>();

    public static void RegisterListener(this MonoBehaviour owner, EventID eventID, Action<object> callback)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(eventID, out list))
        {
            list = new List<Listener>();
            listeners.Add(eventID, list);
        }
        list.Add(new Listener { owner = owner, callback = callback });
    }

    /// <summary>
    /// Calls every live listener of the event with param, in registration order.
    /// </summary>
    public static void PostEvent(this MonoBehaviour sender, EventID eventID, object param = null)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(eventID, out list))
        {
            return;
        }
        list.RemoveAll(l => l.owner == null);
        // A copy, so listeners may register or post from inside a callback.
        foreach (Listener listener in list.ToArray())
        {
            if (listener.owner != null && listener.callback != null)
            {
                listener.callback(param);
            }
        }
    }
}
