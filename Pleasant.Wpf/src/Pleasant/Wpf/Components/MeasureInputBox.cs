using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Pleasant.Numeric.Measures;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Edits a measure as a number in the unit that Unit has in the current display mode (the
    /// measure's own unit when Unit is not set), shown after the number. A number that does not
    /// parse marks the binding of Value invalid and leaves Value as it was; empty text is null.
    /// </summary>
    public abstract class MeasureInputBox<TMeasure> : DockPanel where TMeasure : class
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(TMeasure), typeof(MeasureInputBox<TMeasure>),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((MeasureInputBox<TMeasure>)d).ShowValue(), null, true, UpdateSourceTrigger.LostFocus));

        internal readonly TextBox valueTextBox = new TextBox();
        private readonly TextBlock unitText = new TextBlock { Margin = new Thickness(2, 0, 2, 0), VerticalAlignment = VerticalAlignment.Center };
        private bool _typing;

        protected MeasureInputBox()
        {
            SetDock(unitText, Dock.Right);
            Children.Add(unitText);
            Children.Add(valueTextBox);
            valueTextBox.TextChanged += valueTextBox_TextChanged;
        }

        public TMeasure Value
        {
            get { return (TMeasure)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public DisplayUnit Unit { get; set; }

        public string ValueFormat { get; set; }

        private UnitDynamic ShownUnit
        {
            get { return Unit != null ? DisplayMap.Instance.GetUnit(Unit) : Value == null ? null : UnitOf(Value); }
        }

        private void ShowValue()
        {
            var unit = ShownUnit;
            unitText.Text = unit == null ? null : unit.ToString();
            if (!_typing)
                valueTextBox.Text = Value == null ? string.Empty : FormatNumber(Value, unit, ValueFormat);
        }

        private void valueTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TMeasure parsed = null;
            var empty = string.IsNullOrWhiteSpace(valueTextBox.Text);
            var unit = ShownUnit;
            var expression = GetBindingExpression(ValueProperty);
            if (empty || (unit != null && TryCreate(valueTextBox.Text.Trim(), unit, out parsed)))
            {
                if (expression != null)
                    Validation.ClearInvalid(expression);
                _typing = true;
                try
                {
                    Value = parsed;
                }
                finally
                {
                    _typing = false;
                }
            }
            else if (expression != null)
                Validation.MarkInvalid(expression, new ValidationError(new ExceptionValidationRule(), expression, "'" + valueTextBox.Text + "' is not a valid number.", null));
        }

        protected abstract UnitDynamic UnitOf(TMeasure value);

        protected abstract string FormatNumber(TMeasure value, UnitDynamic unit, string format);

        /// <summary>
        /// The measure of the number in the unit, of the quantity that Unit shows when it is set.
        /// </summary>
        protected abstract bool TryCreate(string text, UnitDynamic unit, out TMeasure value);
    }
}
