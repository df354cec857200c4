/*
 * Writes a view model deriving from VMBaseDynamic as a JSON object with one entry per public
 * instance property, inherited ones included. Decimal and double measure properties are replaced
 * by their number in the display unit that MeasureHelper.ToDisplayUnit picks. Every other property
 * value goes back through the serializer, so other registered converters still apply to it.
 * Reading throws NotImplementedException.
 */
using Newtonsoft.Json;
using Pleasant.Numeric.Measures;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.Reflection;

namespace Pleasant.Web.Mvc.Json.Converters
{
    public sealed class VMBaseDynamicConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the public properties by name, measures in their display unit, as the
        /// JavaScript converter of view models does.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            foreach (var prop in value.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                writer.WritePropertyName(prop.Name);
                // A null measure yields a null number from MeasureHelper, which the serializer
                // writes as JSON null.
                serializer.Serialize(writer, typeof(DecimalMeasureDynamic).IsAssignableFrom(prop.PropertyType) || typeof(DoubleMeasureDynamic).IsAssignableFrom(prop.PropertyType)
                    ? MeasureHelper.ToDisplayUnit(prop, value)
                    : prop.GetValue(value, null));
            }
            writer.WriteEndObject();
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(VMBaseDynamic).IsAssignableFrom(objectType);
        }
    }
}
