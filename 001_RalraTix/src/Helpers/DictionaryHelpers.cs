using System.Collections.Generic;

namespace RalraTix.Helpers
{
    public static class DictionaryHelpers
    {
        /// <summary>
        /// Declared on Dictionary, not IDictionary, so it cannot clash with the framework's own
        /// extension on newer targets.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}
