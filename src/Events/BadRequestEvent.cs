namespace ValmeRia.Events
{
    using Prism.Events;

    /// <summary>
    /// Published when the API answers 400.
    /// </summary>
    public class BadRequestEvent : PubSubEvent
    {
    }
}
