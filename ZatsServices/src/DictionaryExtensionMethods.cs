/*
 * Compares two dictionaries by content, regardless of the order their entries were added.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zats.Services
{
    public static class DictionaryExtensionMethods
    {
        public static bool ContentEquals<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> otherDictionary)
        {
            // A null other dictionary throws here.
            if (dictionary.Count != otherDictionary.Count)
            {
                return false;
            }
            return otherDictionary.OrderBy(kvp => kvp.Key).SequenceEqual(dictionary.OrderBy(kvp => kvp.Key));
        }
    }
}
