using System;
using System.Collections.Generic;

namespace SelviTia.Support
{
    /// <summary>
    /// Creates entities by their interface: a started database engine registers its model's
    /// interface to class map here, and unregisters it on shutdown.
    /// </summary>
    public static class EntityFactory
    {
        /// <summary>
        /// Dictionary is not thread-safe, so every access locks it.
        /// </summary>
        static readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();

        public static void Register(IEnumerable<KeyValuePair<Type, Type>> typeMap)
        {
            // A later map replaces an earlier entry for the same interface.
            lock (_types)
                foreach (var kvp in typeMap)
                    _types[kvp.Key] = kvp.Value;
        }

        public static void Unregister(IEnumerable<KeyValuePair<Type, Type>> typeMap)
        {
            // Removes by interface alone, even when another map has registered it since.
            lock (_types)
                foreach (var kvp in typeMap)
                    _types.Remove(kvp.Key);
        }

        public static bool IsTypeRegistered(Type type)
        {
            lock (_types)
                return _types.ContainsKey(type);
        }

        public static Type GetRegisteredType(Type type)
        {
            Type result;
            lock (_types)
                if (_types.TryGetValue(type, out result))
                    return result;
            throw new ArgumentException("EntityFactory has no type registered for " + type.FullName, "type");
        }

        public static Type GetRegisteredType<T>()
        {
            return GetRegisteredType(typeof(T));
        }

        public static object CreateFromType(Type type)
        {
            // The registered class needs a public parameterless constructor.
            return Activator.CreateInstance(GetRegisteredType(type));
        }

        public static T Create<T>() where T : class
        {
            // The cast throws InvalidCastException unless the registered class implements T.
            return (T)CreateFromType(typeof(T));
        }
    }
}
