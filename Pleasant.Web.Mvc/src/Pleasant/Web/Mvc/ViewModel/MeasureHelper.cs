/*
 * Turns a measure property of a view model into a plain number in its display unit. ToDisplayUnit
 * picks the decimal or double path from the property's declared type. The instance overloads read
 * the value by reflection and cast it, and the measure overloads do the conversion, giving null
 * for a null measure. The unit comes from a DisplayUnitAttribute on the property through
 * DisplayMap when one is present, and otherwise from Quantity's default unit for the measure's
 * first generic type argument.
 */
using Pleasant.Numeric.Measures;
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Pleasant.Web.Mvc.ViewModel
{
    public static class MeasureHelper
    {        
        public static object ToDisplayUnit(PropertyInfo prop, object instance)
        {
            if(typeof(DecimalMeasureDynamic).IsAssignableFrom(prop.PropertyType))
                return ToDisplayUnitDecimal(prop, instance);

            if (typeof(DoubleMeasureDynamic).IsAssignableFrom(prop.PropertyType))
                return ToDisplayUnitDouble(prop, instance);

            throw new Exception("Passed property is neither a Decimal or Double measure");
        }     

        public static double? ToDisplayUnitDouble(PropertyInfo prop, object instance)
        {
            var measure = prop.GetValue(instance, null);
            // A value that is neither null nor a DoubleMeasureDynamic makes this cast throw
            // InvalidCastException.
            return ToDisplayUnitDouble(prop, (DoubleMeasureDynamic)measure);
        }

        public static decimal? ToDisplayUnitDecimal(PropertyInfo prop, object instance)
        {
            var measure = prop.GetValue(instance, null);
            return ToDisplayUnitDecimal(prop, (DecimalMeasureDynamic)measure);
        }

        public static decimal? ToDisplayUnitDecimal(PropertyInfo prop, DecimalMeasureDynamic measure)
        {
            if (measure == null)
                return null;

            var displayUnit = prop.GetCustomAttributes(true)
                                              .OfType<DisplayUnitAttribute>().FirstOrDefault();

            // The fallback needs the measure's runtime type to be generic; with no type arguments
            // the index throws.
            var unit = displayUnit != null ? DisplayMap.Instance.GetUnit(displayUnit.DisplayUnit) :
                                             Quantity.GetDefaultUnit(measure.GetType().GetGenericArguments()[0]);

            return measure.ValueInDynamic(unit);
        }

        public static double? ToDisplayUnitDouble(PropertyInfo prop, DoubleMeasureDynamic measure)
        {
            if (measure == null)
                return null;

            var displayUnit = prop.GetCustomAttributes(true)
                                              .OfType<DisplayUnitAttribute>().FirstOrDefault();

            var unit = displayUnit != null ? DisplayMap.Instance.GetUnit(displayUnit.DisplayUnit) :
                                             Quantity.GetDefaultUnit(measure.GetType().GetGenericArguments()[0]);

            return measure.ValueInDynamic(unit);
        }
    }
}
