// Stand-in for Telerik.Web.Mvc (not served here): the JSON serializer of the grid's answers, which the
// application may give its own converters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Telerik.Web.Mvc.Infrastructure.Serializer
{
    /// <summary>The serializer the grid uses; null for a plain one.</summary>
    public static class JavaScriptSerializerFactory
    {
        public static DefaultJavaScriptSerializer Instance { get; set; }
    }

    /// <summary>System.Web's JavaScriptSerializer, where a converter also serves the types that derive from its own.</summary>
    public class DefaultJavaScriptSerializer
    {
        private readonly List<JavaScriptConverter> _converters = new List<JavaScriptConverter>();

        public void RegisterConverters(IEnumerable<JavaScriptConverter> converters)
        {
            _converters.AddRange(converters);
        }

        public string Serialize(object value)
        {
            var serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            serializer.RegisterConverters(_converters);
            var exact = new HashSet<Type>(_converters.SelectMany(x => x.SupportedTypes));
            var derived = Types(value).Where(x => !exact.Contains(x)).Distinct()
                .Select(type => new { type, converter = _converters.FirstOrDefault(c => c.SupportedTypes.Any(s => s.IsAssignableFrom(type))) })
                .Where(x => x.converter != null);
            serializer.RegisterConverters(derived.GroupBy(x => x.converter, x => x.type).Select(x => (JavaScriptConverter)new ConverterForTypes(x.Key, x.ToList())).ToList());
            return serializer.Serialize(value);
        }

        /// <summary>The types of the value, and of the items and entries of the collections in it.</summary>
        private static IEnumerable<Type> Types(object value)
        {
            if (value == null || value is string)
                return Enumerable.Empty<Type>();
            var dictionary = value as IDictionary;
            if (dictionary != null)
                return dictionary.Values.Cast<object>().SelectMany(Types);
            var items = value as IEnumerable;
            return items != null ? items.Cast<object>().SelectMany(Types) : new[] { value.GetType() };
        }

        private class ConverterForTypes : JavaScriptConverter
        {
            private readonly JavaScriptConverter _converter;
            private readonly IEnumerable<Type> _types;

            public ConverterForTypes(JavaScriptConverter converter, IEnumerable<Type> types)
            {
                _converter = converter;
                _types = types;
            }

            public override IEnumerable<Type> SupportedTypes => _types;

            public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer) => _converter.Serialize(obj, serializer);

            public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer) => _converter.Deserialize(dictionary, type, serializer);
        }
    }
}
