#region Header
/*
 * Contianer of following custom classes
 * 
 * Class: GameEvent
 * Base class for all game events. Used internally.
 * 
 * Class: EventManager
 * Singleton that manages delegates and broadcasts game events.
 * Strongly associates a delegate with a GameEvent child class.
 */
#endregion
 
using System;
using System.Collections.Generic;
using UnityEngine;
 
#region GameEvent base class
/*
 * Base class for all game events. Used internally.
 */
public class GameEvent {
}
#endregion
 
#region EventManager singleton
/*
 * Singleton that manages delegates and broadcasts game events.
 * Strongly associates a delegate with a GameEvent child.
 */
public class EventManager {
 
    #region private Static (Singleton part)
    /*
     * Static members for implementing the Singleton pattern.
     */
    static EventManager instance = null;
    #endregion
     
    #region public Static (Singleton part)
    /*
     * Public Instance accessor that creates the single instance of the
     * class if necessary.
     */
    public static EventManager Instance {
        get {
            // Created on first access and kept for the life of the process, so listeners stay
            // registered until they are removed.
            if (instance == null) {
                // Create isntance
                instance = new EventManager();
            }
            return instance;
        }
    }
    #endregion


    #region Non-Static Members (The meat of the class)
    /*
     * Contains all research and initialization of
     * delegates or other class members.
     * 
     * The following class members can only be manipulated 
     * through an instance of this class (i.e. EventManager.Instance).
     */
 
    // Delegate that matches the prototype for all Fire___Event() methods.
    delegate void EventDelegate(GameEvent e);

    // Public delegate for categorized game events
    public delegate void EventDelegate<T>(T e) where T : GameEvent;

    // A dictionary of game event types and their associated events
    Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate>();
 
    // Lookup dictionary for finding and removing delegates
    Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate>();

    /// <summary>
    /// Registers a delegate to be executed when the specified game event 
    /// is fired.
    /// </summary>
    /// <typeparam name="T">The event type to subscribe to.</typeparam>
    /// <param name="del">The delegate that will become a subscriber.</param>
    public void AddListener<T>(EventDelegate<T> del) where T : GameEvent {
        // Do nothing if already registered
        if (delegateLookup.ContainsKey(del))
            return;

        // Create a new non-generic delegate which calls our generic one.
        // This is the delegate we actually invoke.
        EventDelegate internalDelegate = (e) => del((T)e);
        // Keyed by the caller's delegate, so RemoveListener can find this wrapper from an equal
        // delegate built from the same method.
        delegateLookup[del] = internalDelegate;
 
        EventDelegate tempDel;
        if (delegates.TryGetValue(typeof(T), out tempDel)) {
            // Combining delegates builds a new delegate, so the sum has to be stored back into the
            // dictionary.
            delegates[typeof(T)] = tempDel += internalDelegate;
        }
        else {
            // First listener for this event type.
            delegates[typeof(T)] = internalDelegate;
        }
    }
 
    /// <summary>
    /// Unregisters a delegate so that it will no longer be executed when
    /// the specified game event is fired.
    /// </summary>
    /// <typeparam name="T">The event type to unsubscribe from.</typeparam>
    /// <param name="del">The delegate that will be removed.</param>
    public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent {
        EventDelegate internalDelegate;
        if (delegateLookup.TryGetValue(del, out internalDelegate)) {
            EventDelegate tempDel;
            if (delegates.TryGetValue(typeof(T), out tempDel)) {
                // Removing the last listener gives null, so the type entry is dropped and Raise
                // finds nothing for it.
                tempDel -= internalDelegate;
                if (tempDel == null) {
                    delegates.Remove(typeof(T));
                }
                else {
                    delegates[typeof(T)] = tempDel;
                }
            }
 
            // Removed even when the type entry is missing, so the lookup doesn't keep stale
            // wrappers.
            delegateLookup.Remove(del);
        }
    }

    /// <summary>
    /// For debugging purposes. The number of delegates in delegateLookup.
    /// This value is the total number of event subsribers.
    /// </summary>
    public int DelegateLookupCount {
        get { return delegateLookup.Count; }
    }
   
    /// <summary>
    /// Broadcasts an event. All methods that have subscribed to the
    /// specified event will be executed.
    /// </summary>
    /// <param name="e">The event that is to be broadcasted.</param>
    public void Raise(GameEvent e) {
        EventDelegate del;
        // Matches on the exact runtime type, so listeners of a base event type don't receive its
        // subclasses.
        if (delegates.TryGetValue(e.GetType(), out del)) {
            // This call uses a fixed invocation list, so adding or removing listeners during it
            // only affects later raises. An exception from one listener stops the remaining ones.
            del.Invoke(e);
        }
    }


    #endregion
}
#endregion
