/*
 * Writes a decimal measure to JSON as a bare number in the standard unit of its unit, so the unit
 * itself is not written. Any value that is not a DecimalMeasureDynamic, including subclasses'
 * absence, is written as null. Reading is not supported and throws NotImplementedException.
 */
using Newtonsoft.Json;
using Pleasant.Numeric.Measures;
using System;

namespace Pleasant.Web.Mvc.Json.Converters
{
    public sealed class DecimalMeasureConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();

            var dec = value as DecimalMeasureDynamic;
            if (dec != null)
                writer.WriteValue(dec.ValueInDynamic(dec.Unit.StandardUnit));
            else
                writer.WriteNull();       
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(DecimalMeasureDynamic).IsAssignableFrom(objectType);
        }
    }
}
