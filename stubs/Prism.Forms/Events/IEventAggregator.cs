// Stand-in for Prism.Forms (Prism.Core): hands out one shared instance per event type.
namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }
}
