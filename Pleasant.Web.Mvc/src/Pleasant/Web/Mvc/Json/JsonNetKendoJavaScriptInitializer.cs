/*
 * Gives Kendo MVC a Json.NET-based serializer in place of its own. Each CreateSerializer call asks
 * the settings factory for settings, turns on HTML escaping and wraps them in a
 * JsonNetKendoJavaScriptSerializer.
 */
using Kendo.Mvc.Infrastructure;
using Newtonsoft.Json;
using System;

namespace Pleasant.Web.Mvc.Json
{
    public class JsonNetKendoJavaScriptInitializer : JavaScriptInitializer
    {
        private readonly IDefaultJsonNetSerializerSettingsFactory defaultJsonNetSerializerSettingsFactory;

        public JsonNetKendoJavaScriptInitializer(IDefaultJsonNetSerializerSettingsFactory defaultJsonNetSerializerSettingsFactory)
        {
            if (defaultJsonNetSerializerSettingsFactory == null) { throw new ArgumentNullException("defaultJsonNetSerializerSettingsFactory"); }
            this.defaultJsonNetSerializerSettingsFactory = defaultJsonNetSerializerSettingsFactory;
        }

        public override IJavaScriptSerializer CreateSerializer()
        {
            var settings = defaultJsonNetSerializerSettingsFactory.Build();
            settings.StringEscapeHandling = StringEscapeHandling.EscapeHtml;
            return new JsonNetKendoJavaScriptSerializer(settings);
        }
    }
}
