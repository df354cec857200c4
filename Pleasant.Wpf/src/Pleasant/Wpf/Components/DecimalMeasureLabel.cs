using System.Globalization;
using Pleasant.Numeric.Measures;

namespace Pleasant.Wpf.Components
{
    public class DecimalMeasureLabel : MeasureLabel<DecimalMeasureDynamic>
    {
        protected override UnitDynamic UnitOf(DecimalMeasureDynamic value)
        {
            return value.Unit;
        }

        /// <summary>
        /// The value is converted into unit before it is formatted with the current culture.
        /// </summary>
        protected override string FormatNumber(DecimalMeasureDynamic value, UnitDynamic unit, string format)
        {
            return value.ValueInDynamic(unit).ToString(format, CultureInfo.CurrentCulture);
        }
    }
}
