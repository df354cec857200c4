/*
 * Builds Json.NET serializer settings from a fixed set of default converters plus converters
 * supplied through the constructor. Build calls CreateSettingsWithInjectedControllers, which
 * starts from the overridable CreateDefaultSettings and then appends the injected converters. An
 * injected converter whose runtime type matches a default one is skipped, so the default instance
 * wins.
 */
using Newtonsoft.Json;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Web.Mvc.Json
{
    public class DefaultJsonNetSerializerSettingsFactory : IDefaultJsonNetSerializerSettingsFactory
    {
        private readonly IEnumerable<JsonConverter> converters;

        public DefaultJsonNetSerializerSettingsFactory(IEnumerable<JsonConverter> converters)
        {
            // Null is rejected here so the later Where over the injected converters never needs a
            // null check; an empty sequence is fine and yields only the defaults.
            if (converters == null) { throw new ArgumentNullException("converters"); }
            this.converters = converters;
        }

        protected virtual JsonSerializerSettings CreateDefaultSettings()
        {
            return new JsonSerializerSettings
            {
                Converters = new List<JsonConverter>
                {
                    new DecimalMeasureConverter(),
                    new DoubleMeasureConverter(),
                    new VMBaseDynamicConverter()
                }
            };
        }

        protected JsonSerializerSettings CreateSettingsWithInjectedControllers()
        {
            JsonSerializerSettings result = CreateDefaultSettings();

            // Types are compared exactly, so a subclass of a default converter is still added
            // alongside that default.
            IEnumerable<JsonConverter> converter = converters.Where(a => result.Converters.All(b => b.GetType() != a.GetType()));
            result.Converters.AddRange(converter);

            return result;
        }

        /// <summary>
        /// Creates the serializer settings, adding the injected converters whose types are not already among the defaults
        /// </summary>
        /// <returns></returns>
        public JsonSerializerSettings Build()
        {
            JsonSerializerSettings settings = CreateSettingsWithInjectedControllers();

            return settings;
        }
    }
}
