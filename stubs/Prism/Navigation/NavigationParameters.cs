// Stands in for Prism.Forms' NavigationParameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Prism.Navigation
{
    /// <summary>
    /// Ordered key/value list; Add keeps earlier entries under the same key.
    /// </summary>
    public class NavigationParameters : INavigationParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        /// <summary>
        /// Parses "a=1&amp;b=2" (an optional leading "?" is skipped); keys and values are unescaped
        /// and the values stay strings.
        /// </summary>
        public NavigationParameters(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
                return;

            if (query.StartsWith("?"))
                query = query.Substring(1);

            foreach (var pair in query.Split('&'))
            {
                if (pair.Length == 0)
                    continue;

                var separator = pair.IndexOf('=');
                var key = separator < 0 ? pair : pair.Substring(0, separator);
                var value = separator < 0 ? string.Empty : pair.Substring(separator + 1);

                Add(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value));
            }
        }

        public object this[string key]
        {
            get
            {
                foreach (var entry in _entries)
                {
                    if (string.Equals(entry.Key, key, StringComparison.Ordinal))
                        return entry.Value;
                }

                return null;
            }
        }

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key)
        {
            return _entries.Exists(entry => string.Equals(entry.Key, key, StringComparison.Ordinal));
        }

        public T GetValue<T>(string key)
        {
            var value = this[key];

            if (value == null)
                return default(T);

            if (value is T typed)
                return typed;

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            if (type.IsEnum)
                return (T)Enum.Parse(type, value.ToString());

            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
