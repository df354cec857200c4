using Newtonsoft.Json;
using Pleasant.Numeric.Measures;
using Pleasant.Web.Mvc.ViewModel;
using System;

namespace Pleasant.Web.Mvc.Json.Converters
{
    /// <summary>
    /// Claims every VMBaseDynamic type, including subclasses, through CanConvert. Reading throws.
    /// </summary>
    public sealed class VMBaseDynamicConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(VMBaseDynamic).IsAssignableFrom(objectType);
        }
    }
}
