using System.Windows;
using System.Windows.Controls;
using Pleasant.Numeric.Measures;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Shows a measure in the unit that Unit has in the current display mode (the measure's own
    /// unit when Unit is not set), the number formatted by ValueFormat and followed by the unit.
    /// </summary>
    public abstract class MeasureLabel<TMeasure> : TextBlock where TMeasure : class
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(TMeasure), typeof(MeasureLabel<TMeasure>),
                new PropertyMetadata(null, (d, e) => ((MeasureLabel<TMeasure>)d).ShowValue()));

        public TMeasure Value
        {
            get { return (TMeasure)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public DisplayUnit Unit { get; set; }

        public string ValueFormat { get; set; }

        private void ShowValue()
        {
            if (Value == null)
            {
                Text = null;
                return;
            }
            var unit = Unit == null ? UnitOf(Value) : DisplayMap.Instance.GetUnit(Unit);
            Text = FormatNumber(Value, unit, ValueFormat) + " " + unit;
        }

        protected abstract UnitDynamic UnitOf(TMeasure value);

        protected abstract string FormatNumber(TMeasure value, UnitDynamic unit, string format);
    }
}
