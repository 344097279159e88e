/*
 * A sink for log text with one method that takes a message string.
 */
namespace ValmeRia.Logging
{
    public interface ILogger
    {
        void LogMessage(string message);
    }
}
