// Stands in for Prism.Forms' page navigation registry.
using System;
using System.Collections.Generic;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigation names of the registered pages, for building a page's navigation path.
    /// </summary>
    internal static class PageNavigationRegistry
    {
        private static readonly Dictionary<Type, string> _names = new Dictionary<Type, string>();

        public static void Register(string name, Type pageType)
        {
            _names[pageType] = name;
        }

        public static string GetName(Type pageType)
        {
            return _names.TryGetValue(pageType, out var name) ? name : pageType.Name;
        }
    }
}
