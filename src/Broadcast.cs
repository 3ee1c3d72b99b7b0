#define LOG

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface IBroadcast
{
    string name { get; }
    /// <summary>
    /// Use of "object" for generic content is a bit of a hack since more specialized content is lost.
    /// This content is only used for logging.
    /// </summary>
    object content { get; }
}

/// <summary>
/// Messages that don't have any content will derive from this class.
/// </summary>
public abstract class EmptyBroadcast : IBroadcast
{
    protected EmptyBroadcast() {
    }

    /// <summary>
    /// The message name is the runtime type name, so every instance of one subclass shares one
    /// listener list.
    /// </summary>
    string IBroadcast.name {
        get { return this.GetType().ToString(); }
    }

    object IBroadcast.content {
        get { return null; }
    }
}

/// <summary>
/// Messages with generic content can derive from this class.  Content must be specified
/// for message-passing.   Specialized messages are back to the days before we had broadcasts.
/// </summary>
public abstract class GenericBroadcast<T> : IBroadcast
{
    protected T m_Content;

    public GenericBroadcast() {
        this.m_Content = default(T);
    }

    public GenericBroadcast(T content) {
        this.m_Content = content;
    }

    string IBroadcast.name {
        get { return this.GetType().ToString(); }
    }

    object IBroadcast.content {
        get { return m_Content; }
    }
}

public interface IBroadcastListener
{
    /// <summary>
    /// IBroadcastListener should consume msg if it intends for those that followed to not also consume this broadcast also.
    /// </summary>
    /// <param name="broadcast">The message contents of the broadcast.</param>
    /// <returns>True indicates no further listeners should be called for this broadcast.</returns>
    bool Listen(IBroadcast broadcast);
}

/// <summary>
/// Listener lists are keyed by broadcast name. Broadcasts are only delivered from the queue during
/// Update, never at the moment they are queued.
/// </summary>
public class BroadcastManager : MonoBehaviour {

    #region General interface

    // Use only one of these calls to transmit a broadcast.
    // Message and broadcast mean the same thing.

    public bool m_LimitQueueProcessing;
    public float m_QueueProcessTime;

    private static BroadcastManager m_Component = null;

    public static BroadcastManager comp { get { return m_Component; } }

    // Keyed by the message name.
    //  The value is an ArrayList of listeners for messages of a given name
    private Hashtable m_ListenerTable = new Hashtable();
    private Queue m_Queue = new Queue();

    protected virtual void Start() {
        // The static comp is set in Start, so it is null for any caller that runs before this
        // component's Start.
        m_Component = this;
    }

    protected virtual void Update() {

        float elapsedRealProcessingTime = 0.0f;
        float startTime = Time.realtimeSinceStartup;

        // When m_LimitQueueProcessing is on, the loop stops once the real time spent processing
        // this frame is over the budget. Messages left over stay queued for the next frame.
        while (m_Queue.Count > 0) {
            if (m_LimitQueueProcessing) {
                if (elapsedRealProcessingTime > m_QueueProcessTime) {
                    return;
                }
            }
            IBroadcast broadcast = m_Queue.Dequeue() as IBroadcast;

            if (!TriggerBroadcast(broadcast)) {
                Dev.Log("Error when processing broadcast: " + broadcast.name);
            }

            if (m_LimitQueueProcessing) {
                elapsedRealProcessingTime = Time.realtimeSinceStartup - startTime;
            }

        }
    }

    public void AttachListener(IBroadcastListener listener, string broadcastName) {
        Dev.Assert(listener != null);
        Dev.Assert(broadcastName != null);

        // Names get their list on first attach. Detaching never removes the entry, so an empty
        // list still counts as having listeners.
        if (!m_ListenerTable.ContainsKey(broadcastName)) {
            m_ListenerTable.Add(broadcastName, new ArrayList());
        }

        ArrayList listeners = m_ListenerTable[broadcastName] as ArrayList;

        // If it's not there yet, add this listener for this message.  Don't add mulitple times.
        if (!listeners.Contains(listener)) {
            listeners.Add(listener);
        }
    }

    public void AttachListeners(IBroadcastListener listener, string[] broadcastNames) {
        foreach (string broadcastName in broadcastNames) {
            this.AttachListener(listener, broadcastName);
        }
    }

    public void DetachListener(IBroadcastListener listener, string broadcastName) {
        if (m_ListenerTable.ContainsKey(broadcastName)) {
            ArrayList listeners = m_ListenerTable[broadcastName] as ArrayList;
            if (listeners.Contains(listener)) {
                listeners.Remove(listener);  // remove is OK since single instances
            }
        }
    }

    public void DetachListeners(IBroadcastListener listener, string[] broadcastNames) {
        foreach (string broadcastName in broadcastNames) {
            this.DetachListener(listener, broadcastName);
        }
    }

    // Queue for later processing
    public bool QueueBroadcast(IBroadcast broadcast) {
        string messageName = broadcast.name;
        if (!m_ListenerTable.ContainsKey(messageName)) {
            Dev.Log("QueueBroadcast failed due to no listeners for broadcast: " + messageName);
            return false;
        }

        m_Queue.Enqueue(broadcast);

        return true;
    }

    #endregion  // General interface

    // Synchronously process transmit and dequeued broadcasts.
    private bool TriggerBroadcast(IBroadcast broadcast) {

        string messageName = broadcast.name;

        if (!m_ListenerTable.ContainsKey(messageName)) {
            Dev.Log("Broadcast \"" + messageName + "\" triggered has no listeners!");
            return false;
        }

        ArrayList listeners = m_ListenerTable[messageName] as ArrayList;

        // Send the broadcast to all listeners until done (or someone decides to consume the broadcast)
        //  The loop runs over a copy, so listeners may attach or detach while they listen.
        foreach (IBroadcastListener listener in listeners.ToArray()) {
            bool consumed = listener.Listen(broadcast);

            // The first listener to return true stops delivery. The method returns true whether or
            // not anyone consumed the message.
            if (consumed) {
                return true;
            }
        }

        return true;
    }

    private void Dump(string label) {
        Dev.Log("BroadcastManager:Dump - " + label);
        int size = m_ListenerTable.Count;
        Dev.Log("Table size = " + size);

        foreach (DictionaryEntry msgEntry in m_ListenerTable) {
            Dev.Log("\tBroadcast name " + msgEntry.Key.ToString());
            ArrayList listeners = msgEntry.Value as ArrayList;
            // call each listener for this broadcast type
            foreach (IBroadcastListener listener in listeners) {
                Dev.Log("\t\tIBroadcastListener: " + listener.ToString());
            }
        }
    }
}

/// <summary>
/// Use this class when you want to listen to a lot of different messages.
/// This is faster than repeatíng AttachListener because it doesn't need
/// to guarantee unique.
/// </summary>
public class BroadcastListenerHelper
{
    protected BroadcastManager m_Manager;
    protected IBroadcastListener m_Listener;
    protected string[] m_Broadcasts;

    /// <summary>
    /// The array is held by reference, so changing it later changes what Detach removes.
    /// </summary>
    public BroadcastListenerHelper(BroadcastManager manager, IBroadcastListener listener, string[] broadcasts) {
        this.m_Manager = manager;
        this.m_Listener = listener;
        this.m_Broadcasts = broadcasts;
    }

    public string[] broadcasts { get { return m_Broadcasts; } }

    public void Attach() {
        this.m_Manager.AttachListeners(this.m_Listener, this.m_Broadcasts);
    }

    public void Detach() {
        this.m_Manager.DetachListeners(this.m_Listener, this.m_Broadcasts);
    }
}
