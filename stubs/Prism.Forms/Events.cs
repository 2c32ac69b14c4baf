// Stand-in for Prism.Forms (not served by any registry): the Prism.Events types the app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : new();
    }

    /// <summary>
    /// Hands out one instance per event type.
    /// </summary>
    internal class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out var found))
                {
                    found = new TEvent();
                    _events.Add(typeof(TEvent), found);
                }
                return (TEvent)found;
            }
        }
    }

    /// <summary>
    /// Event without a payload. Publish calls the subscribers in order, on the caller's thread.
    /// </summary>
    public class PubSubEvent
    {
        private readonly Subscriptions<Action> _subscriptions = new Subscriptions<Action>();

        public void Subscribe(Action action, bool keepSubscriberReferenceAlive)
        {
            _subscriptions.Add(action, keepSubscriberReferenceAlive);
        }

        public void Publish()
        {
            foreach (var action in _subscriptions.Live())
            {
                action();
            }
        }
    }

    /// <summary>
    /// Event with a payload of type TPayload.
    /// </summary>
    public class PubSubEvent<TPayload>
    {
        private readonly Subscriptions<Action<TPayload>> _subscriptions = new Subscriptions<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            _subscriptions.Add(action, keepSubscriberReferenceAlive);
        }

        public void Publish(TPayload payload)
        {
            foreach (var action in _subscriptions.Live())
            {
                action(payload);
            }
        }
    }

    /// <summary>
    /// Subscriber list. A subscription that does not keep its subscriber alive holds the target
    /// weakly and ends once the target is collected.
    /// </summary>
    internal class Subscriptions<TDelegate> where TDelegate : Delegate
    {
        private readonly List<Func<TDelegate>> _entries = new List<Func<TDelegate>>();

        public void Add(TDelegate action, bool keepSubscriberReferenceAlive)
        {
            Func<TDelegate> entry = () => action;
            if (!keepSubscriberReferenceAlive && action.Target != null)
            {
                var target = new WeakReference(action.Target);
                var method = action.GetMethodInfo();
                entry = () =>
                {
                    var alive = target.Target;
                    return alive == null ? null : (TDelegate)method.CreateDelegate(typeof(TDelegate), alive);
                };
            }
            lock (_entries)
            {
                _entries.Add(entry);
            }
        }

        public List<TDelegate> Live()
        {
            lock (_entries)
            {
                return _entries.Select(x => x()).Where(x => x != null).ToList();
            }
        }
    }
}
