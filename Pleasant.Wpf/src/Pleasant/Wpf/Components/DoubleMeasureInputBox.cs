using System.Globalization;
using Pleasant.Numeric.Measures;

namespace Pleasant.Wpf.Components
{
    public class DoubleMeasureInputBox : MeasureInputBox<DoubleMeasureDynamic>
    {
        protected override UnitDynamic UnitOf(DoubleMeasureDynamic value)
        {
            return value.Unit;
        }

        protected override string FormatNumber(DoubleMeasureDynamic value, UnitDynamic unit, string format)
        {
            return value.ValueInDynamic(unit).ToString(format, CultureInfo.CurrentCulture);
        }

        protected override bool TryCreate(string text, UnitDynamic unit, out DoubleMeasureDynamic value)
        {
            double number;
            // value is always null when false is returned.
            value = null;
            // Float with AllowThousands accepts exponents such as 1.5e3 and group separators of
            // the current culture.
            if (!double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number))
                return false;
            // With a column Unit the measure is created for its quantity type; otherwise from
            // number and unit only.
            value = Unit != null ? DoubleMeasureDynamic.Create(Unit.QuantityType, number, unit) : new DoubleMeasureDynamic(number, unit);
            return true;
        }
    }
}
