/*
 * Lets Kendo's JavaScript serialization run through Json.NET, using the settings given at
 * construction for every call. Null settings are rejected at once with ArgumentNullException.
 */
using Kendo.Mvc.Infrastructure;
using Newtonsoft.Json;
using System;

namespace Pleasant.Web.Mvc.Json
{
    class JsonNetKendoJavaScriptSerializer : IJavaScriptSerializer
    {
        readonly JsonSerializerSettings serializerSettings;

        public JsonNetKendoJavaScriptSerializer(JsonSerializerSettings serializerSettings)
        {
            if (serializerSettings == null)
                throw new ArgumentNullException("serializerSettings");

            this.serializerSettings = serializerSettings;
        }

        public virtual string Serialize(object value)
        {
          return JsonConvert.SerializeObject(value, serializerSettings);
        }
    }
}
