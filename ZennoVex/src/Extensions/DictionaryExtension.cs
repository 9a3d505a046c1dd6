/*
 * Lookup and insert-or-overwrite helpers for dictionaries that tolerate a null dictionary; Merge
 * in CollectionExtensions uses them for its index map.
 */
using System.Collections.Generic;

namespace ZennoVex.Extensions
{
    public static class DictionaryExtension
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            // A null key or dictionary gives default(TValue) instead of throwing. A missing key
            // does too, so a stored default value can't be told apart from an absent one.
            if (key == null || dictionary == null)
            {
                return default(TValue);
            }

            TValue value;

            if (!dictionary.TryGetValue(key, out value))
            {
                return default(TValue);
            }

            return value;
        }

        /// <summary>
        /// Same as the IDictionary form, for a Dictionary, which is also an IReadOnlyDictionary and
        /// would otherwise match the framework's GetValueOrDefault as well.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            return GetValueOrDefault((IDictionary<TKey, TValue>)dictionary, key);
        }

        public static void Put<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary == null)
            {
                return;
            }

            // Locks on the dictionary object, so concurrent Put calls on it don't interleave the
            // check and the write; existing keys are overwritten and new ones are added.
            lock (dictionary)
            {
                if (dictionary.ContainsKey(key))
                {
                    dictionary[key] = value;
                    return;
                }

                dictionary.Add(key, value);
            }
        }
    }
}
