namespace ValmeRia.Events
{
    using Prism.Events;

    /// <summary>
    /// Published when the API answers 401 for the signed-in user.
    /// </summary>
    public class UnAuthorizedEvent : PubSubEvent
    {
    }
}
