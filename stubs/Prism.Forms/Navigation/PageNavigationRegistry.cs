// Stand-in for Prism.Forms: the pages registered for navigation, by name.
using System;
using System.Collections.Generic;

namespace Prism.Navigation
{
    internal static class PageNavigationRegistry
    {
        private static readonly Dictionary<string, Type> pages = new Dictionary<string, Type>();

        internal static void Register(string name, Type viewType)
        {
            lock (pages)
            {
                pages[name] = viewType;
            }
        }

        internal static Type GetViewType(string name)
        {
            lock (pages)
            {
                if (pages.TryGetValue(name, out var viewType))
                {
                    return viewType;
                }
            }

            // An unregistered name throws here, while Prism's GetPageType returns null for it.
            throw new KeyNotFoundException($"No page is registered for navigation with the name '{name}'.");
        }
    }
}
