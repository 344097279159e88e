// Stand-in for Prism.Forms (Prism.Core): the base of every event the aggregator hands out.
namespace Prism.Events
{
    public abstract class EventBase
    {
    }
}
