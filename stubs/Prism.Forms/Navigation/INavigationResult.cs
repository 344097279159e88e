// Stand-in for Prism.Forms: the outcome of a navigation.
using System;

namespace Prism.Navigation
{
    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    internal sealed class NavigationResult : INavigationResult
    {
        public NavigationResult(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>
        /// Success here just means no exception was given, while Prism's own NavigationResult sets
        /// Success as a separate property.
        /// </summary>
        public bool Success => Exception == null;

        public Exception Exception { get; }
    }
}
