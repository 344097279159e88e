// Stand-in for Prism.Forms (Prism.Core): the aggregator registered as a singleton by the
// application; the first GetEvent of a type creates its event, later calls return the same one.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEvent), out var existing))
                {
                    existing = new TEvent();
                    events.Add(typeof(TEvent), existing);
                }

                return (TEvent)existing;
            }
        }
    }
}
