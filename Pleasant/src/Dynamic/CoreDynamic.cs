/*
 * Reads properties by name from dynamic objects. Only ExpandoObject instances are handled, through
 * their string-keyed dictionary view, and any other type raises NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace Pleasant.Dynamic
{
    public static class CoreDynamic
    {
        public static bool HasProperty(dynamic d, string propertyName)
        {
            // for Dynamic objects, we can check the properties dynamically.
            if (d is ExpandoObject)
            {
                // ExpandoObject implements IDictionary<string, object>, so a property exists
                // exactly when its name is a key.
                return ((IDictionary<string, object>)d).ContainsKey(propertyName);
            }

            throw new NotImplementedException("Don't know how to check for properties in dynamic objects of type: " + d.GetType());
        }

        public static dynamic GetValue(dynamic d, string propertyName)
        {
            // for Dynamic objects, we can read the properties dynamically.
            if (d is ExpandoObject)
            {
                // A missing name makes the dictionary indexer throw KeyNotFoundException, so
                // HasProperty can be called first.
                return ((IDictionary<string, object>)d)[propertyName];
            }

            throw new NotImplementedException("Don't know how to get properties in dynamic objects of type: " + d.GetType());
        }
    }
}
