// Stands in for Prism.Forms' INavigationParameters.
namespace Prism.Navigation
{
    /// <summary>
    /// Key/value list handed to the pages of a navigation; a key may occur more than once.
    /// </summary>
    public interface INavigationParameters
    {
        void Add(string key, object value);

        bool ContainsKey(string key);

        /// <summary>
        /// The first value under the key, or null when there is none.
        /// </summary>
        object this[string key] { get; }

        /// <summary>
        /// The first value under the key converted to T, or default(T) when there is none.
        /// </summary>
        T GetValue<T>(string key);
    }
}
