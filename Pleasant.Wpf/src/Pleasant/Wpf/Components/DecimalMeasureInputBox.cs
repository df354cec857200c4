using System.Globalization;
using Pleasant.Numeric.Measures;

namespace Pleasant.Wpf.Components
{
    public class DecimalMeasureInputBox : MeasureInputBox<DecimalMeasureDynamic>
    {
        protected override UnitDynamic UnitOf(DecimalMeasureDynamic value)
        {
            return value.Unit;
        }

        protected override string FormatNumber(DecimalMeasureDynamic value, UnitDynamic unit, string format)
        {
            return value.ValueInDynamic(unit).ToString(format, CultureInfo.CurrentCulture);
        }

        protected override bool TryCreate(string text, UnitDynamic unit, out DecimalMeasureDynamic value)
        {
            decimal number;
            // value is always null when false is returned.
            value = null;
            // NumberStyles.Number accepts sign, group separators and a decimal point of the
            // current culture, but no exponent.
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
                return false;
            // With a column Unit the measure is built for that unit's quantity type; otherwise
            // from the number and unit alone.
            value = Unit != null ? DecimalMeasureDynamic.Create(Unit.QuantityType, number, unit) : new DecimalMeasureDynamic(number, unit);
            return true;
        }
    }
}
