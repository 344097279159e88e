// Stand-in for Prism.Forms: the key/value parameters handed to the pages of a navigation.
using System.Collections.Generic;

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        int Count { get; }

        IEnumerable<string> Keys { get; }

        /// <summary>
        /// The value of the key, or null when it is missing.
        /// </summary>
        object this[string key] { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);
    }
}
