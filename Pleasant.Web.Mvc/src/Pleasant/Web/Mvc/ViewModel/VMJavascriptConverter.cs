/*
 * Serializes view-model objects for JavaScriptSerializer into a name-to-value dictionary of their
 * public instance properties. Measure-typed properties are turned into display-unit values through
 * MeasureHelper. Deserializing is not supported and throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Script.Serialization;
using Pleasant.Extensions;
using Pleasant.Numeric.Measures;

namespace Pleasant.Web.Mvc.ViewModel
{
    public class VMJavascriptConverter : JavaScriptConverter
    {
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Null input yields null rather than an empty dictionary.
            if (obj == null) return null;
            Type type = obj.GetType();
            var result = new Dictionary<string, object>();
            
            type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .ForEach(prop =>
                {
                    object value = null;

                    // The decimal measure check runs first; a property assignable to neither
                    // measure type is read as it is.
                    if (typeof(DecimalMeasureDynamic).IsAssignableFrom(prop.PropertyType))
                    {
                        value = MeasureHelper.ToDisplayUnitDecimal(prop, obj);
                    }
                    else if (typeof(DoubleMeasureDynamic).IsAssignableFrom(prop.PropertyType))
                    {
                        value = MeasureHelper.ToDisplayUnitDouble(prop, obj);
                    }
                    else
                    {
                        value = prop.GetValue(obj, null);
                    }

                    // Keys are the plain property names, so the output has the same shape as the
                    // object's properties.
                    result[prop.Name] = value;


                });

            return result;
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>() {typeof(VMBaseDynamic)};
            }
        }
    }
}
