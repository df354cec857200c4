/*
 * Read or update a dictionary in one call: merge into an existing value, add a missing key, or
 * fall back to the value type's default.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Extensions
{
    public static class IDictionaryExtensions
    {
        public static void AddOrModify<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey newKey, TValue newValue, Func<TValue, TValue, TValue> merge)
        {
            if (dict.ContainsKey(newKey))
            {
                // Merge gets the stored value first and the new one second, and its result
                // replaces the stored value.
                dict[newKey] = merge(dict[newKey], newValue);
            }
            else
            {
                dict.Add(newKey, newValue);
            }
        }

        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key,
                                     Func<TValue> valueFunc)
        {
            TValue value;
            if (!dict.TryGetValue(key, out value))
            {
                // The factory runs only on a miss, so it is never called for a key that is already
                // present.
                value = valueFunc();
                dict[key] = value;
            }

            return value;
        }

        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key)
        {
            TValue value;
            // On a miss TryGetValue leaves value at its default, such as null or 0.
            dict.TryGetValue(key, out value);
            return value;
        }

        public static TValue GetOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
        {
            // The cast selects the IDictionary overload; without it the call would bind to this
            // method again.
            return GetOrDefault(dict as IDictionary<TKey, TValue>, key);
        }
    }
}
