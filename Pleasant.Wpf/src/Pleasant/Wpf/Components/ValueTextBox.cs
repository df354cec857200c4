using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Text box that edits a nullable value. Text that parses, or empty text for null, becomes
    /// Value; other text marks the binding of Value invalid and leaves Value as it was.
    /// </summary>
    public abstract class ValueTextBox<T> : TextBox where T : struct
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(T?), typeof(ValueTextBox<T>),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, null, true, UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// True while the typed text sets Value, so the text is not rewritten under the caret.
        /// </summary>
        private bool _typing;

        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected abstract string Format(T value);

        protected abstract bool TryParse(string text, out T value);

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (ValueTextBox<T>)d;
            if (!textBox._typing)
                textBox.Text = e.NewValue == null ? string.Empty : textBox.Format((T)e.NewValue);
        }

        /// <summary>
        /// Parses before TextChanged is raised, so its handlers see the new Value and error state.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            T parsed = default(T);
            var empty = string.IsNullOrWhiteSpace(Text);
            var expression = GetBindingExpression(ValueProperty);
            if (empty || TryParse(Text.Trim(), out parsed))
            {
                if (expression != null)
                    Validation.ClearInvalid(expression);
                _typing = true;
                try
                {
                    Value = empty ? (T?)null : parsed;
                }
                finally
                {
                    _typing = false;
                }
            }
            else if (expression != null)
                Validation.MarkInvalid(expression, new ValidationError(new ExceptionValidationRule(), expression, "'" + Text + "' is not a valid value.", null));
            base.OnTextChanged(e);
        }
    }
}
