/*
 * Stores ambient values for the current request in HttpContext.Current.Items, or in a per-thread
 * Hashtable when there is no HttpContext. Every key is stored with ContextPrefix in front, so the
 * class can share Items with other code while seeing only its own entries: writes and lookups add
 * the prefix, and the nested enumerator skips keys without it and strips it on the way out. Keys,
 * Values, Count, Clear and CopyTo are all built on that enumeration, so each of them walks the
 * whole underlying dictionary, not just this class's entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Pleasant.Context;

namespace Pleasant.Web.Mvc.Internals
{
    internal class WebAmbientContext : IAmbientContext
    {
        /// <summary>
        /// Put before every key; an entry whose key text does not start with it is invisible to
        /// this class.
        /// </summary>
        internal const string ContextPrefix = "Prisavo.Web.Mvc.AmbientContext.";

        /// <summary>
        /// One dictionary per thread, created on first use when no request is active; its values
        /// stay until removed.
        /// </summary>
        [ThreadStatic] private static IDictionary _fallbackDictionary;

        private static IDictionary ContextDictionary
        {
            get
            {
                if (HttpContext.Current == null) return _fallbackDictionary ?? (_fallbackDictionary = new Hashtable());

                return HttpContext.Current.Items;
            }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Wraps the raw enumerator so callers see only prefixed entries, with the prefix
            // removed.
            return new WebAmbientContextEnumerator(ContextDictionary.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        public void Add(string key, object value)
        {
            var combinedKey = ContextPrefix + key;

            // IDictionary.Add throws when the prefixed key already exists; the indexer setter
            // overwrites instead.
            ContextDictionary.Add(combinedKey, value);
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            var combinedKey = ContextPrefix + item.Key;
            var dictionary = ContextDictionary;

            // True only when the key exists and the stored value equals item.Value by
            // object.Equals, so a key holding a different value gives false.
            return dictionary.Contains(combinedKey) && Equals(dictionary[combinedKey], item.Value);
        }

        public bool ContainsKey(string key)
        {
            var dictionary = ContextDictionary;
            var combinedKey = ContextPrefix + key;

            return dictionary.Contains(combinedKey);
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            if (array == null) throw new ArgumentNullException("array");

            if (arrayIndex < 0 || arrayIndex >= array.Length)
                throw new ArgumentOutOfRangeException("arrayIndex", "Array Index must be within the bounds of the array.");

            // Count walks every entry once here and the loop walks them again. Example: a 5-slot
            // array with arrayIndex 3 and Count 2 passes (5 - 3 = 2) and fills slots 3 and 4;
            // arrayIndex equal to array.Length is rejected even with no entries.
            if (array.Length - arrayIndex < Count) throw new ArgumentOutOfRangeException("array", "Array is not large enough.");

            foreach (var item in this)
            {
                array[arrayIndex] = item;

                arrayIndex++;
            }
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            // Removes only when both key and value match, as pair removal on a collection
            // requires.
            if (!Contains(item))
                return false;

            var combinedKey = ContextPrefix + item.Key;
            RemoveInternal(combinedKey);

            return true;
        }

        public bool Remove(string key)
        {
            if (!ContainsKey(key))
                return false;

            var combinedKey = ContextPrefix + key;
            RemoveInternal(combinedKey);

            return true;
        }

        /// <summary>
        /// Removes only the keys under the prefix; other users of Items keep theirs.
        /// </summary>
        public void Clear()
        {
            // Keys returns a separate list, so removing entries here does not change the
            // dictionary being enumerated; the stripped keys need the prefix added back.
            foreach (var key in Keys)
                RemoveInternal(ContextPrefix + key);
        }

        private static void RemoveInternal(string combinedKey)
        {
            ContextDictionary.Remove(combinedKey);
        }

        /// <summary>
        /// Counts by enumerating the whole underlying dictionary, so the cost grows with all of
        /// Items.
        /// </summary>
        public int Count { get { return Keys.Count; } }

        public bool IsReadOnly
        {
            get { return ContextDictionary.IsReadOnly; }
        }

        public bool TryGetValue(string key, out object value)
        {
            if (!ContainsKey(key))
            {
                value = null;
                return false;
            }

            // A stored null gives true with a null value, so callers must use the return value,
            // not the value, to detect presence.
            value = this[key];

            return true;
        }

        public object this[string key]
        {
            get
            {
                var combinedKey = ContextPrefix + key;

                // The non-generic IDictionary indexer returns null for a missing key rather than
                // throwing.
                return ContextDictionary[combinedKey];
            }
            set
            {
                var combinedKey = ContextPrefix + key;

                // Adds or overwrites, unlike Add.
                ContextDictionary[combinedKey] = value;
            }
        }

        public ICollection<string> Keys
        {
            // A list taken at call time; later changes to the context do not show in it.
            get { return this.Select(x => x.Key).ToList(); }
        }

        public ICollection<object> Values
        {
            get { return this.Select(x => x.Value).ToList(); }
        }

        public T Get<T>(string key)
        {
            var combinedKey = ContextPrefix + key;

            // For a missing key, a reference or nullable T gives null, a value-type T throws on
            // the cast, and a stored value of another type throws InvalidCastException.
            return (T)ContextDictionary[combinedKey];
        }

        private class WebAmbientContextEnumerator : IEnumerator<KeyValuePair<string, object>>
        {
            private readonly IDictionaryEnumerator _enumerator;

            public WebAmbientContextEnumerator(IDictionaryEnumerator enumerator)
            {
                if (enumerator == null) throw new ArgumentNullException("enumerator");

                _enumerator = enumerator;
            }

            public void Dispose() { }

            public bool MoveNext()
            {
                while (_enumerator.MoveNext())
                {
                    // Every key in the dictionary is turned into text here, so non-string keys are
                    // also tested against the prefix.
                    if (_enumerator.Key.ToString().StartsWith(ContextPrefix))
                        return true;
                }

                return false;
            }

            public void Reset()
            {
                _enumerator.Reset();
            }

            public KeyValuePair<string, object> Current
            {
                get
                {
                    // Strips the prefix, so a stored key of ContextPrefix followed by "User" comes
                    // back as "User".
                    return new KeyValuePair<string, object>(
                        _enumerator.Key.ToString().Remove(0, ContextPrefix.Length),
                        _enumerator.Value);
                }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }
        }
    }
}
