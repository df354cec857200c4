/*
 * Abstract base for the measure columns. It stores Unit and ValueFormat as dependency properties
 * on the column, and the decimal and double columns copy them into each label and input box they
 * build.
 */
using Pleasant.Wpf.DataGrid;
using System.Windows.Controls;
using Pleasant.Numeric.Measures;
using System.Windows;

namespace Pleasant.Wpf.Components
{
    public abstract class DataGridMeasureColumn : DataGridOnInputColumn
    {
        public DisplayUnit Unit
        {
            get { return (DisplayUnit)base.GetValue(UnitProperty); }
            set { base.SetValue(UnitProperty, value); }
        }

        public static readonly DependencyProperty UnitProperty =
                    DependencyProperty.Register("Unit",
                    typeof(DisplayUnit), typeof(DataGridMeasureColumn));

        public string ValueFormat
        {
            get { return (string)base.GetValue(ValueFormatProperty); }
            set { base.SetValue(ValueFormatProperty, value); }
        }

        public static readonly DependencyProperty ValueFormatProperty =
                    DependencyProperty.Register("ValueFormat",
                    typeof(string), typeof(DataGridMeasureColumn));

        /// <summary>
        /// Protected, so only derived columns can be created.
        /// </summary>
        protected DataGridMeasureColumn() { }
    }
}
