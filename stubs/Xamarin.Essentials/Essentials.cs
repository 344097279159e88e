// Stand-in for Xamarin.Essentials (the NuGet package only throws off a phone): the phone's browser,
// launcher, clipboard and network state. What is opened or copied is recorded in a static list and
// printed as one line to Console.Out ("browser: <uri>", "launcher: <uri>", "clipboard: <text>");
// the network state is Internet until a test sets Connectivity.NetworkAccess.
using System;
using System.Collections.Generic;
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
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class Browser
    {
        public static readonly List<Uri> Opened = new List<Uri>();

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        public static Task OpenAsync(Uri uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Opened.Add(uri);
            Console.WriteLine("browser: " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static readonly List<Uri> Opened = new List<Uri>();

        public static Task OpenAsync(Uri uri)
        {
            Opened.Add(uri);
            Console.WriteLine("launcher: " + uri.OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        public static readonly List<string> Copied = new List<string>();

        public static Task SetTextAsync(string text)
        {
            Copied.Add(text);
            Console.WriteLine("clipboard: " + text);
            return Task.CompletedTask;
        }
    }
}
