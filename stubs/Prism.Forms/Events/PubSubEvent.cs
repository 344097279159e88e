// Stand-in for Prism.Forms (Prism.Core): events without and with a payload. Subscribers are kept
// strongly and called synchronously, in subscription order, on the publishing thread.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public class PubSubEvent : EventBase
    {
        private readonly List<Action> subscribers = new List<Action>();

        /// <summary>
        /// Returns nothing here, whereas Prism's Subscribe returns a SubscriptionToken and by
        /// default holds the subscriber through a weak reference.
        /// </summary>
        public void Subscribe(Action action)
        {
            lock (subscribers)
            {
                subscribers.Add(action ?? throw new ArgumentNullException(nameof(action)));
            }
        }

        public void Unsubscribe(Action subscriber)
        {
            lock (subscribers)
            {
                subscribers.Remove(subscriber);
            }
        }

        public void Publish()
        {
            Action[] current;
            lock (subscribers)
            {
                current = subscribers.ToArray();
            }

            foreach (var subscriber in current)
            {
                subscriber();
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (subscribers)
            {
                subscribers.Add(action ?? throw new ArgumentNullException(nameof(action)));
            }
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (subscribers)
            {
                subscribers.Remove(subscriber);
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscribers)
            {
                current = subscribers.ToArray();
            }

            foreach (var subscriber in current)
            {
                subscriber(payload);
            }
        }
    }
}
