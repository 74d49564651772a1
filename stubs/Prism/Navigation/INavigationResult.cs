// Stands in for Prism.Forms' INavigationResult.
using System;

namespace Prism.Navigation
{
    /// <summary>
    /// Outcome of a navigation; a failed navigation carries its exception instead of throwing.
    /// </summary>
    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    internal class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }
}
