using System.Globalization;
using Pleasant.Numeric.Measures;

namespace Pleasant.Wpf.Components
{
    public class DoubleMeasureLabel : MeasureLabel<DoubleMeasureDynamic>
    {
        protected override UnitDynamic UnitOf(DoubleMeasureDynamic value)
        {
            return value.Unit;
        }

        /// <summary>
        /// Converts into unit first, then formats with the current culture.
        /// </summary>
        protected override string FormatNumber(DoubleMeasureDynamic value, UnitDynamic unit, string format)
        {
            return value.ValueInDynamic(unit).ToString(format, CultureInfo.CurrentCulture);
        }
    }
}
