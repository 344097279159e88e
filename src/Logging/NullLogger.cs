namespace ValmeRia.Logging
{
    /// <summary>
    /// Drops every message; used when no logger is given.
    /// </summary>
    public class NullLogger : ILogger
    {
        public void LogMessage(string message)
        {
        }
    }
}
