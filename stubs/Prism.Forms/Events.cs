// Stand-in for Prism.Events: one aggregator of PubSubEvent<T>, subscribers called in order on the publisher's thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e))
                    _events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }

    public abstract class EventBase
    {
    }

    public class SubscriptionToken
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            lock (_subscribers) _subscribers.Add(action);
            return new SubscriptionToken();
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscribers) _subscribers.Remove(subscriber);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (_subscribers) current = _subscribers.ToArray();
            foreach (var action in current) action(payload);
        }
    }
}
