/*
 * Shows a decimal amount as currency text and edits it in a CurrencyTextBox whose Value is written
 * to the source on every text change. Display cells are TextBlocks bound with the "C" format, and
 * editing cells bind the box's Value. PrepareCellForEdit stores the starting value in
 * lastValidValue, the TextChanged handler moves it forward after each push that leaves no
 * validation error, and CommitCellEdit uses it to replace text that is still invalid. Edits start
 * from text input through OnInput.
 */
using Pleasant.Wpf.DataGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Pleasant.Wpf.Components
{
    public class DataGridCurrencyColumn : DataGridOnInputColumn
    {
        /// <summary>
        /// Last value that passed validation after being pushed to the source; set to the cell's
        /// value when an edit begins.
        /// </summary>
        private decimal? lastValidValue;

        protected override void OnBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            // Sets the format on the binding object itself before the base column stores it, so
            // every display cell generated from Binding shows currency text.
            newBinding.StringFormat = "C";
            base.OnBindingChanged(oldBinding, newBinding);
        }

        private static Style _defaultElementStyle;

        /// <summary>
        /// Built once on first use and sealed, so a single Style instance is shared by all currency
        /// columns; it only adds a small horizontal margin.
        /// </summary>
        public static Style DefaultElementStyle
        {
            get
            {
                if (_defaultElementStyle == null)
                {
                    Style style = new Style(typeof(TextBlock));
                    style.Setters.Add(new Setter(TextBlock.MarginProperty, new Thickness(2, 0, 2, 0)));
                    style.Seal();
                    _defaultElementStyle = style;
                }
                return _defaultElementStyle;
            }
        }

        private static Style _defaultEditingElementStyle;

        /// <summary>
        /// Same lazy shared pattern; zero border and padding let the editing box fit inside the
        /// cell.
        /// </summary>
        public static Style DefaultEditingElementStyle
        {
            get
            {
                if (_defaultEditingElementStyle == null)
                {
                    Style style = new Style(typeof(CurrencyTextBox));
                    style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0)));
                    style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0)));
                    style.Seal();
                    _defaultEditingElementStyle = style;
                }
                return _defaultEditingElementStyle;
            }
        }


        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            TextBlock textBlock = new TextBlock();
            if (ElementStyle == null)
            {
                textBlock.Style = DefaultElementStyle;
            }
            else
            {
                textBlock.Style = ElementStyle;
            }
            var binding = Binding;
            if (binding != null)
            {
                BindingOperations.SetBinding(textBlock, TextBlock.TextProperty, binding);
            }
            else
            {
                BindingOperations.ClearBinding(textBlock, TextBlock.TextProperty);
            }
            return textBlock;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            CurrencyTextBox currencyTextBox = new CurrencyTextBox();
            if (EditingElementStyle == null)
            {
                currencyTextBox.Style = DefaultEditingElementStyle;
            }
            else
            {
                // A user-supplied editing style is not applied as it is: a new Style based on it
                // is made for each editing element, with zero border and padding added on top.
                Style style = new Style(typeof(CurrencyTextBox), EditingElementStyle);
                style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0)));
                style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0)));
                currencyTextBox.Style = style;
            }
            var binding = Binding;
            if (binding != null)
            {
                BindingOperations.SetBinding(currencyTextBox, CurrencyTextBox.ValueProperty, binding);
            }
            else
            {
                BindingOperations.ClearBinding(currencyTextBox, CurrencyTextBox.ValueProperty);
            }
            // Pushing on TextChanged is what gets values to the source before the commit.
            currencyTextBox.TextChanged +=this.currencyTextBox_TextChanged;
            return currencyTextBox;
        }

        /// <summary>
        /// Pushes Value to the source only while the box shows no validation error, then checks
        /// again after the push and records lastValidValue only if that push left no error.
        /// Example: the edit starts at 5.00 and the text becomes a valid 12, so it is pushed and
        /// lastValidValue becomes 12; a later text that leaves an error is not pushed.
        /// </summary>
        void currencyTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            BindingExpression ex = null;
            if (Binding != null)
            {
                ex = ((CurrencyTextBox)sender).GetBindingExpression(CurrencyTextBox.ValueProperty);
            }
            if (ex != null && !System.Windows.Controls.Validation.GetHasError((CurrencyTextBox)sender))
            {
                ex.UpdateSource();
                if (!System.Windows.Controls.Validation.GetHasError((CurrencyTextBox)sender))
                    lastValidValue = ((CurrencyTextBox)sender).Value;
            }
        }

        /// <summary>
        /// A typed character replaces the whole text and leaves the caret after it; a mouse click
        /// puts the caret at the clicked character; any other start, or a click outside the text,
        /// selects all. The grid hands the returned starting value back when the edit is cancelled.
        /// </summary>
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            CurrencyTextBox currencyTextBox = editingElement as CurrencyTextBox;
            if (currencyTextBox != null)
            {
                currencyTextBox.Focus();
                decimal? uneditedValue = currencyTextBox.Value;
                lastValidValue = uneditedValue;
                TextCompositionEventArgs te = editingEventArgs as TextCompositionEventArgs;
                if (te != null)
                {
                    string input = te.Text;
                    currencyTextBox.Text = input;
                    currencyTextBox.Select(input.Length, 0);
                }
                else
                {
                    MouseButtonEventArgs me = editingEventArgs as MouseButtonEventArgs;
                    if (me == null || !PlaceCaretOnTextBox(currencyTextBox, Mouse.GetPosition(currencyTextBox)))
                    {
                        currencyTextBox.SelectAll();
                    }
                }
                return uneditedValue;
            }
            return null;
        }

        private static bool PlaceCaretOnTextBox(global::System.Windows.Controls.TextBox textBox, Point position)
        {
            // With snapToText false this returns -1 when the point is not over a character, and
            // the caller then falls back to selecting all.
            int index = textBox.GetCharacterIndexFromPoint(position, snapToText: false);
            if (index >= 0)
            {
                textBox.Select(index, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Never refuses the commit. Invalid text is replaced with the last valid value, which is
        /// the cell's value at the start of the edit if no valid value was entered.
        /// </summary>
        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            CurrencyTextBox textBox = editingElement as CurrencyTextBox;
            if (System.Windows.Controls.Validation.GetHasError(textBox))
            {
                // Example: the edit began at 5.00 and the last push without error was 12, so
                // invalid text at commit is replaced by 12 and that value is pushed again.
                textBox.Value = lastValidValue;
                BindingExpression ex = null;
                if (Binding != null)
                {
                    ex = textBox.GetBindingExpression(CurrencyTextBox.ValueProperty);
                }
                if (ex != null)
                {
                    ex.UpdateSource();
                }
            }

            return true;
        }

        protected override void OnInput(InputEventArgs e)
        {
            // Only text composition starts an edit here; other input, such as key presses, is left
            // alone by this override.
            if (e is TextCompositionEventArgs)
            {
                BeginEdit(e);
            }
        }
    }
}
