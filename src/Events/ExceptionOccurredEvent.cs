namespace ValmeRia.Events
{
    using Prism.Events;

    /// <summary>
    /// Carries the alert text of a failed request to the open pages.
    /// </summary>
    public class ExceptionOccurredEvent : PubSubEvent<string>
    {
    }
}
