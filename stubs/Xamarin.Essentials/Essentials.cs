// Stand-in for Xamarin.Essentials (the NuGet package only throws off a phone): the phone's browser,
// launcher, clipboard and network state. What is opened or copied is recorded in a static list and
// printed as one line to Console.Out ("browser: <uri>", "launcher: <uri>", "clipboard: <text>");
// the network state is Internet until a test sets Connectivity.NetworkAccess.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Connectivity
    {
        /// <summary>
        /// The phone's network state; a test sets it (for example to None) to go offline.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class Browser
    {
        private static readonly List<Uri> opened = new List<Uri>();

        /// <summary>
        /// Every address opened in the browser, in call order.
        /// </summary>
        public static IReadOnlyList<Uri> Opened { get; } = new ReadOnlyCollection<Uri>(opened);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            return OpenAsync(new Uri(uri), launchMode);
        }

        public static Task OpenAsync(Uri uri)
        {
            return OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            Recorder.Add(opened, uri, "browser: " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        private static readonly List<Uri> opened = new List<Uri>();

        /// <summary>
        /// Every address handed to the launcher (tel:, mailto: ...), in call order.
        /// </summary>
        public static IReadOnlyList<Uri> Opened { get; } = new ReadOnlyCollection<Uri>(opened);

        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            Recorder.Add(opened, uri, "launcher: " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        private static readonly List<string> copied = new List<string>();

        /// <summary>
        /// Every text put on the clipboard, in call order; the last one is the clipboard's content.
        /// </summary>
        public static IReadOnlyList<string> Copied { get; } = new ReadOnlyCollection<string>(copied);

        public static Task SetTextAsync(string text)
        {
            Recorder.Add(copied, text, "clipboard: " + text);
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync()
        {
            lock (copied)
            {
                return Task.FromResult(copied.Count == 0 ? null : copied[copied.Count - 1]);
            }
        }
    }

    internal static class Recorder
    {
        public static void Add<T>(List<T> list, T item, string line)
        {
            lock (list)
            {
                list.Add(item);
            }

            Console.Out.WriteLine(line);
        }
    }
}
