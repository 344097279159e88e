// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes:
// Start, TrackEvent and TrackError record what they were given in a static list and write one line
// to Console.Error. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static readonly List<Type> StartedServices = new List<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            StartedServices.AddRange(services);
            Log("started " + string.Join(", ", services.Select(s => s.Name)), null);
        }

        internal static void Log(string line, IDictionary<string, string> properties)
        {
            var details = properties == null ? string.Empty : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.Error.WriteLine("appcenter: " + line + details);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            // The event is recorded even if Start has not been called, whereas App Center's
            // Analytics drops events until it has been started.
            Events.Add(name);
            AppCenter.Log("event " + name, properties);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Errors.Add(exception);
            AppCenter.Log("error " + exception.GetType().Name + ": " + exception.Message, properties);
        }
    }
}
