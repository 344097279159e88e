// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes:
// Start, TrackEvent and TrackError record what they were given in a static list and write one line
// to Console.Error and Debug. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly List<Type> started = new List<Type>();

        /// <summary>
        /// The services passed to Start, in call order.
        /// </summary>
        public static IReadOnlyList<Type> StartedServices { get; } = new ReadOnlyCollection<Type>(started);

        /// <summary>
        /// The secret passed to the last Start call, or null before any.
        /// </summary>
        public static string AppSecret { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            services = services ?? new Type[0];

            lock (started)
            {
                AppSecret = appSecret;
                started.AddRange(services);
            }

            Log.Write("started " + string.Join(", ", services.Select(s => s.Name)));
        }
    }

    internal static class Log
    {
        public static void Write(string line)
        {
            line = "appcenter: " + line.Replace("\r", " ").Replace("\n", " ");
            Console.Error.WriteLine(line);
            Debug.WriteLine(line);
        }

        public static string Describe(IDictionary<string, string> properties)
        {
            if (properties == null || properties.Count == 0)
            {
                return string.Empty;
            }

            return " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        public static IDictionary<string, string> Copy(IDictionary<string, string> properties)
        {
            return properties == null ? null : new Dictionary<string, string>(properties);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly List<TrackedEvent> events = new List<TrackedEvent>();

        /// <summary>
        /// Every event tracked so far, in call order.
        /// </summary>
        public static IReadOnlyList<TrackedEvent> Events { get; } = new ReadOnlyCollection<TrackedEvent>(events);

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var tracked = new TrackedEvent(name, Log.Copy(properties));

            lock (events)
            {
                events.Add(tracked);
            }

            Log.Write("event " + name + Log.Describe(properties));
        }

        public sealed class TrackedEvent
        {
            public TrackedEvent(string name, IDictionary<string, string> properties)
            {
                Name = name;
                Properties = properties;
            }

            public string Name { get; }

            /// <summary>
            /// A copy of the properties passed, or null when none were.
            /// </summary>
            public IDictionary<string, string> Properties { get; }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        private static readonly List<TrackedError> errors = new List<TrackedError>();

        /// <summary>
        /// Every error tracked so far, in call order.
        /// </summary>
        public static IReadOnlyList<TrackedError> Errors { get; } = new ReadOnlyCollection<TrackedError>(errors);

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var tracked = new TrackedError(exception, Log.Copy(properties));

            lock (errors)
            {
                errors.Add(tracked);
            }

            var description = exception == null ? "(null)" : exception.GetType().FullName + ": " + exception.Message;
            Log.Write("error " + description + Log.Describe(properties));
        }

        public sealed class TrackedError
        {
            public TrackedError(Exception exception, IDictionary<string, string> properties)
            {
                Exception = exception;
                Properties = properties;
            }

            public Exception Exception { get; }

            /// <summary>
            /// A copy of the properties passed, or null when none were.
            /// </summary>
            public IDictionary<string, string> Properties { get; }
        }
    }
}
