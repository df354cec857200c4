/*
 * Base for classes that mirror a typed list to a string held elsewhere, reachable only through a
 * getter and a setter delegate. RefreshCache reloads the list when the SHA-1 hash of the stored
 * string differs from the last one seen. UpdateSerialzedData writes the list back and records the
 * new hash, and subclasses call RefreshCache before each change and UpdateSerialzedData after it.
 * By default the list is stored as JSON with type names, and reading resolves those names through
 * a binder limited to expected types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pleasant.Core;
using Pleasant.Extensions;

namespace BeltaTor.Model
{
    public abstract class SerializedDataHydrator<T> where T:class
    {
        protected IList<T> CachedData { get; private set; }
        protected Func<string> SerializedDataGetter { get; private set; }
        protected Action<string> SerializedDataSetter { get; private set; }

        /// <summary>
        /// Holds the hash of the string last read or written. An empty array means nothing has been
        /// seen yet, which matches GenerateHash(null).
        /// </summary>
        private byte[] _hash = new byte[0];

        public SerializedDataHydrator(Func<string> serializedDataGetter, Action<string> serializedDataSetter)
        {
            if (serializedDataGetter == null)
            {
                throw new ArgumentNullException("serializedDataGetter");
            }
            if (serializedDataSetter == null)
            {
                throw new ArgumentNullException("serializedDataSetter");
            }
            SerializedDataGetter = serializedDataGetter;
            SerializedDataSetter = serializedDataSetter;

            CachedData = new List<T>();
        }

        public IEnumerable<T> Data
        {
            get
            {
                RefreshCache();
                // Returns a read-only copy, so callers cannot alter the cache and later edits do
                // not show up in a copy already handed out.
                return CachedData.ToList().AsReadOnly();
            }
        }

        protected virtual string SerializeData(IEnumerable<T> data)
        {
            return JsonConvert.SerializeObject(
                data,
                new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All
                }
            );
        }

        protected virtual IEnumerable<T> DeserializeData(string data)
        {
            return JsonConvert.DeserializeObject<IEnumerable<T>>(
                data,
                new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.All,
                    Binder = new StoredTypeBinder()
                }
            );
        }

        protected void UpdateSerialzedData()
        {
            // An empty list is stored as null, which RefreshCache reads back as an empty list.
            var serialized = CachedData.Any() ? this.SerializeData(CachedData) : null;
            SerializedDataSetter.Invoke(serialized);
            _hash = GenerateHash(serialized);
        }

        protected void RefreshCache()
        {
            var externalLogins = SerializedDataGetter.Invoke();
            if (String.IsNullOrEmpty(externalLogins))
            {
                CachedData.Clear();
                return;
            }
            var testHash = GenerateHash(externalLogins);
            // An empty cache forces a reload even when the hash matches. For example, if the
            // stored string becomes empty, the cache is cleared but _hash is kept. If the string
            // then returns to its earlier text, the hashes match, and only the Count check reloads
            // the data.
            if ((CachedData.Count == 0) || !testHash.SequenceEqual(_hash))
            {
                CachedData.Clear();
                CachedData.AddRange(this.DeserializeData(externalLogins));
                _hash = testHash;
            }
        }

        private static byte[] GenerateHash(string value)
        {
            if (value == null)
            {
                return new byte[0];
            }
            var valueBytes = Encoding.UTF8.GetBytes(value);
            // The hash is used only to detect whether the stored string has changed.
            return valueBytes.SHA1Bytes();
        }

        /// <summary>
        /// Resolves only T, lists of T, types from T's own assembly and arrays of strings or
        /// primitives (such as a policy's server URLs) named in the stored text.
        /// </summary>
        private sealed class StoredTypeBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                // With T as ExternalLoginInfo, the outer list's tag passes the IEnumerable<T>
                // test, a string[] passes the array test, and a type from another assembly that is
                // not a T throws.
                if (typeof(T).IsAssignableFrom(type)
                    || typeof(IEnumerable<T>).IsAssignableFrom(type)
                    || type.Assembly == typeof(T).Assembly
                    || (type.IsArray && (type.GetElementType() == typeof(string) || type.GetElementType().IsPrimitive)))
                {
                    return type;
                }
                throw new JsonSerializationException("Type not permitted in stored data: " + typeName);
            }
        }
    }
}
