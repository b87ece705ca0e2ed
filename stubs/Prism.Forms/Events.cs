// Stand-in for Prism.Events: one aggregator of PubSubEvent<T>, subscribers called in order on the publisher's thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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

    /// <summary>
    /// Carries nothing here, so it cannot end a subscription; Prism's token is disposable and
    /// Unsubscribe(token) or Dispose removes the subscription.
    /// </summary>
    public class SubscriptionToken
    {
    }

    /// <summary>As Prism's default (keepSubscriberReferenceAlive false), a subscription holds its subscriber weakly:
    /// a page that has been released stops receiving events once it is collected.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        readonly List<(WeakReference Target, MethodInfo Method)> _subscribers = new List<(WeakReference, MethodInfo)>();

        /// <summary>
        /// Only this overload exists; Prism's overloads taking ThreadOption,
        /// keepSubscriberReferenceAlive or a filter are absent.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            lock (_subscribers) _subscribers.Add((action.Target == null ? null : new WeakReference(action.Target), action.Method));
            return new SubscriptionToken();
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_subscribers) _subscribers.RemoveAll(s => s.Method == subscriber.Method && s.Target?.Target == subscriber.Target);
        }

        public void Publish(TPayload payload)
        {
            var current = new List<Action<TPayload>>();
            lock (_subscribers)
            {
                _subscribers.RemoveAll(s => s.Target != null && !s.Target.IsAlive);
                foreach (var (target, method) in _subscribers)
                {
                    var instance = target?.Target;
                    if (target == null || instance != null)
                        current.Add((Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), instance, method));
                }
            }
            foreach (var action in current) action(payload);
        }
    }
}
