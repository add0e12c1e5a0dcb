using System.Collections.Generic;

/// <summary>
/// The game's event bus. Handlers of one event are called at once, in the order of their priority,
/// highest first, and in the order they subscribed within one priority.
/// </summary>
public static class Dispatcher
{
    public enum EventTargetType
    {
        Local,
        ToAll
    }

    public delegate void EventHandler(EventId id, EventInfo info);

    private struct Subscription
    {
        public EventHandler Handler;
        public int Priority;
    }

    private static readonly Dictionary<EventId, List<Subscription>> _subscriptions = new Dictionary<EventId, List<Subscription>>();

    static Dispatcher()
    {
        // What is sent to all comes back from the network to this client as well.
        PhotonNetwork.OnEventCall += (eventCode, content, senderId) => Deliver((EventId)eventCode, (EventInfo)content);
    }

    public static void Subscribe(EventId id, EventHandler handler, int priority = 0)
    {
        if (!_subscriptions.TryGetValue(id, out var list))
        {
            list = new List<Subscription>();
            _subscriptions[id] = list;
        }

        int index = list.FindIndex(s => s.Priority < priority);
        list.Insert(index < 0 ? list.Count : index, new Subscription { Handler = handler, Priority = priority });
    }

    public static void Unsubscribe(EventId id, EventHandler handler)
    {
        if (_subscriptions.TryGetValue(id, out var list))
        {
            int index = list.FindIndex(s => s.Handler == handler);
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }
    }

    public static void Send(EventId id, EventInfo info, EventTargetType target = EventTargetType.Local)
    {
        if (target == EventTargetType.ToAll && PhotonNetwork.connected)
        {
            PhotonNetwork.RaiseEvent((byte)id, info, true);
            return;
        }

        Deliver(id, info);
    }

    private static void Deliver(EventId id, EventInfo info)
    {
        if (!_subscriptions.TryGetValue(id, out var list))
        {
            return;
        }

        // A handler may subscribe or unsubscribe while the event is delivered.
        foreach (var subscription in list.ToArray())
        {
            subscription.Handler(id, info);
        }
    }
}
