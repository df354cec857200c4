/*
 * Copies an object's properties into a dictionary with case-insensitive keys; a null object yields
 * an empty one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Pleasant.Extensions
{
    internal static class ObjectExtensions
    {
        public static IDictionary<string, object> ToDictionary(this object @object)
        {
            var dict = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
            if(@object != null)
            {
                foreach(PropertyDescriptor property in TypeDescriptor.GetProperties(@object))
                {
                    // Underscores become hyphens, so data_id becomes the key "data-id"; two
                    // properties whose names differ only by case make Add throw.
                    dict.Add(property.Name.Replace("_", "-"), property.GetValue(@object));
                }
            }
            return dict;
        }
    }
}
