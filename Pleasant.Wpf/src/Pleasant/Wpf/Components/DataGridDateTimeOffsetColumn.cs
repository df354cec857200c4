/*
 * Shows a DateTimeOffset value with the general "G" format and edits it in a DateTimeOffsetTextBox
 * whose Value is pushed to the source as the text changes. It works like the currency column:
 * PrepareCellForEdit stores the starting value in lastValidValue, TextChanged moves it forward
 * after each push that leaves no validation error, and CommitCellEdit puts it back over invalid
 * text. An extra _inEdit flag, set and cleared by the keyboard focus handlers, can hold those
 * pushes back until focus leaves the box.
 */
using Pleasant.Wpf.DataGrid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Pleasant.Wpf.Components
{
    public class DataGridDateTimeOffsetColumn : DataGridOnInputColumn
    {
        /// <summary>
        /// While this is true TextChanged pushes nothing; textBox_LostKeyboardFocus clears it and
        /// then performs the held push once.
        /// </summary>
        private bool _inEdit;
        /// <summary>
        /// Reset to the cell's value when an edit begins, so a failed commit restores the last
        /// value saved in the row being edited.
        /// </summary>
        private System.DateTimeOffset? lastValidValue;

        protected override void OnBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            // "G" is the general date and time pattern: short date followed by long time.
            newBinding.StringFormat = "G";
            base.OnBindingChanged(oldBinding, newBinding);
        }

        private static Style _defaultElementStyle;

        /// <summary>
        /// Created once, sealed, and shared by every column of this type; it only adds a two-unit
        /// horizontal margin.
        /// </summary>
        public static Style DefaultElementStyle
        {
            get
            {
                if (_defaultElementStyle == null)
                {
                    Style style = new Style(typeof(DateTimeOffsetText));
                    style.Setters.Add(new Setter(DateTimeOffsetText.MarginProperty, new Thickness(2, 0, 2, 0)));
                    style.Seal();
                    _defaultElementStyle = style;
                }
                return _defaultElementStyle;
            }
        }

        private static Style _defaultEditingElementStyle;

        /// <summary>
        /// Same lazy shared style for the editing box, removing its border and padding.
        /// </summary>
        public static Style DefaultEditingElementStyle
        {
            get
            {
                if (_defaultEditingElementStyle == null)
                {
                    Style style = new Style(typeof(DateTimeOffsetTextBox));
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
            DateTimeOffsetText timeOffset = new DateTimeOffsetText();
            if (ElementStyle == null)
            {
                timeOffset.Style = DefaultElementStyle;
            }
            else
            {
                timeOffset.Style = ElementStyle;
            }
            var binding = Binding;
            if (binding != null)
            {
                BindingOperations.SetBinding(timeOffset, DateTimeOffsetText.DateTimeOffsetValueProperty, binding);
            }
            else
            {
                BindingOperations.ClearBinding(timeOffset, DateTimeOffsetText.DateTimeOffsetValueProperty);
            }
            return timeOffset;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            DateTimeOffsetTextBox textBox = new DateTimeOffsetTextBox();
            if (EditingElementStyle == null)
            {
                textBox.Style = DefaultEditingElementStyle;
            }
            else
            {
                // A style given by the user becomes the base of a new style for each element, so
                // the zero border and padding still apply on top of it.
                Style style = new Style(typeof(DateTimeOffsetTextBox), EditingElementStyle);
                style.Setters.Add(new Setter(DateTimeOffsetTextBox.BorderThicknessProperty, new Thickness(0)));
                style.Setters.Add(new Setter(DateTimeOffsetTextBox.PaddingProperty, new Thickness(0)));
                textBox.Style = style;
            }
            var binding = Binding;
            if (binding != null)
            {
                BindingOperations.SetBinding(textBox, DateTimeOffsetTextBox.ValueProperty, binding);
            }
            else
            {
                BindingOperations.ClearBinding(textBox, DateTimeOffsetTextBox.ValueProperty);
            }
            textBox.TextChanged += this.textBox_TextChanged;
            return textBox;
        }

        /// <summary>
        /// Reads nothing from its event arguments, which is why the focus handler can call it with
        /// null. Skips the push while the box already shows an error, and records lastValidValue
        /// only if the push leaves none.
        /// </summary>
        void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_inEdit)
            {
                return;
            }

            BindingExpression ex = null;
            if (Binding != null)
            {
                ex = ((DateTimeOffsetTextBox)sender).GetBindingExpression(DateTimeOffsetTextBox.ValueProperty);
            }
            if (ex != null && !System.Windows.Controls.Validation.GetHasError((DateTimeOffsetTextBox)sender))
            {
                ex.UpdateSource();
                if (!System.Windows.Controls.Validation.GetHasError((DateTimeOffsetTextBox)sender))
                    lastValidValue = ((DateTimeOffsetTextBox)sender).Value;
            }
        }

        void textBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Ends the held state and runs the same push that TextChanged would, so the final text
            // reaches the source when focus leaves.
            _inEdit = false;
            textBox_TextChanged(sender, null);
        }

        void textBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _inEdit = true;
        }

        /// <summary>
        /// A typed character becomes the whole text with the caret after it; a click puts the caret
        /// at the clicked character; anything else, or a click outside the text, selects all. The
        /// value returned is what the grid restores on cancel.
        /// </summary>
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            DateTimeOffsetTextBox durationTextBox = editingElement as DateTimeOffsetTextBox;
            if (durationTextBox != null)
            {
                durationTextBox.Focus();
                System.DateTimeOffset? uneditedValue = durationTextBox.Value;
                lastValidValue = uneditedValue;
                TextCompositionEventArgs te = editingEventArgs as TextCompositionEventArgs;
                if (te != null)
                {
                    string input = te.Text;
                    durationTextBox.Text = input;
                    durationTextBox.Select(input.Length, 0);
                }
                else
                {
                    MouseButtonEventArgs me = editingEventArgs as MouseButtonEventArgs;
                    if (me == null || !PlaceCaretOnTextBox(durationTextBox, Mouse.GetPosition(durationTextBox)))
                    {
                        durationTextBox.SelectAll();
                    }
                }
                return uneditedValue;
            }
            return null;
        }

        private static bool PlaceCaretOnTextBox(global::System.Windows.Controls.TextBox textBox, Point position)
        {
            // -1 means the point is not over any character, because snapping is turned off.
            int index = textBox.GetCharacterIndexFromPoint(position, snapToText: false);
            if (index >= 0)
            {
                textBox.Select(index, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Never refuses the commit: if the box still has a validation error, its Value is reset to
        /// lastValidValue and pushed, so the source ends on either the starting value or the last
        /// value pushed without error.
        /// </summary>
        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            DateTimeOffsetTextBox textBox = editingElement as DateTimeOffsetTextBox;
            if (System.Windows.Controls.Validation.GetHasError(textBox))
            {
                textBox.Value = lastValidValue;
                BindingExpression ex = null;
                if (Binding != null)
                {
                    ex = textBox.GetBindingExpression(DateTimeOffsetTextBox.ValueProperty);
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
            // Only text input begins an edit from this column.
            if (e is TextCompositionEventArgs)
            {
                BeginEdit(e);
            }
        }
    }
}
