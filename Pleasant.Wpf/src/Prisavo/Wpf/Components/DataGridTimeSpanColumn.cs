/*
 * Provides a DataGrid column that shows a TimeSpan value in a TimeSpanText and edits it in a
 * TimeSpanTextBox. While editing, each text change that passes validation is written straight to
 * the source, and the value is cached in lastValidValue. PrepareCellForEdit seeds that cache when
 * an edit begins. CommitCellEdit restores the cached value if the text is still invalid. Typing on
 * a cell starts an edit through OnInput, and the first typed characters become the box's text.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Converters;
using Pleasant.Wpf.DataGrid;
using Pleasant.Numeric.Measures;
using Pleasant.Wpf.Components;

namespace Prisavo.Wpf.Components
{
    public class DataGridTimeSpanColumn : DataGridOnInputColumn
    {
        /// <summary>
        /// Sets the format on the incoming binding before the base class handles it, so the cell
        /// elements generated afterwards use it.
        /// </summary>
        protected override void OnBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            newBinding.StringFormat = "C";
            base.OnBindingChanged(oldBinding, newBinding);
        }

        private static Style _defaultElementStyle;
        /// <summary>
        /// Built on first read and sealed, so one frozen Style is shared by every element of every
        /// column of this type that has no ElementStyle.
        /// </summary>
        public static Style DefaultElementStyle
        {
            get
            {
                if (_defaultElementStyle == null)
                {
                    Style defaultElementStyle = new Style(typeof(TimeSpanText));
                    defaultElementStyle.Setters.Add(new Setter
                    {
                        Property = TimeSpanText.MarginProperty,
                        Value = new Thickness(2, 0, 2, 0)
                    });
                    defaultElementStyle.Seal();
                    _defaultElementStyle = defaultElementStyle;
                }
                return _defaultElementStyle;
            }
        }

        private static Style _defaultEditingElementStyle;
        /// <summary>
        /// Zero border and padding let the edit box fill the cell without shifting the text; the
        /// style is built once, sealed and shared like DefaultElementStyle.
        /// </summary>
        public static Style DefaultEditingElementStyle
        {
            get
            {
                if (_defaultEditingElementStyle == null)
                {
                    Style defaultEditingElementStyle = new Style(typeof(TimeSpanTextBox));
                    defaultEditingElementStyle.Setters.Add(new Setter
                    {
                        Property = TimeSpanTextBox.BorderThicknessProperty,
                        Value = new Thickness(0)
                    });
                    defaultEditingElementStyle.Setters.Add(new Setter
                    {
                        Property = TimeSpanTextBox.PaddingProperty,
                        Value = new Thickness(0)
                    });
                    defaultEditingElementStyle.Seal();
                    _defaultEditingElementStyle = defaultEditingElementStyle;
                }
                return _defaultEditingElementStyle;
            }
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            TimeSpanText textBlock = new TimeSpanText();
            // A column's own ElementStyle replaces the default entirely, including the 2-pixel
            // side margins.
            if (ElementStyle == null)
            {
                textBlock.Style = DefaultElementStyle;
            }
            else
            {
                textBlock.Style = ElementStyle;
            }

            // if the column's Binding is not null, let's set the bindning on our
            // textblock... the Binding set on the column needs to have a converter 
            // that knows what to do with the type of object that gets passed into it...
            BindingBase binding = this.Binding;
            if (binding != null)
                BindingOperations.SetBinding(textBlock, TimeSpanText.DataContextProperty, binding);
            else
                BindingOperations.ClearBinding(textBlock, TimeSpanText.DataContextProperty);

            return textBlock;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            TimeSpanTextBox textBox = new TimeSpanTextBox();

            // A custom editing style is not used as it is: a new style based on it adds the zero
            // border and padding, so these two setters win over the custom style's own values.
            if (EditingElementStyle == null)
            {
                textBox.Style = DefaultEditingElementStyle;
            }
            else
            {
                Style style = new Style(typeof(TimeSpanTextBox), EditingElementStyle);
                style.Setters.Add(new Setter
                {
                    Property = TimeSpanTextBox.BorderThicknessProperty,
                    Value = new Thickness(0)
                });
                style.Setters.Add(new Setter
                {
                    Property = TimeSpanTextBox.PaddingProperty,
                    Value = new Thickness(0)
                });
                textBox.Style = style;
            }
            
            BindingBase binding = this.Binding;
            if (binding != null)
                BindingOperations.SetBinding(textBox, TimeSpanTextBox.ValueProperty, binding);
            else
                BindingOperations.ClearBinding(textBox, TimeSpanTextBox.ValueProperty);

            // Each generated editing element gets its own subscription, and all of them report to
            // the same column instance.
            textBox.TextChanged += textBox_TextChanged;

            return textBox;
        }
        
        /// <summary>
        /// Shared by all rows of the column, not kept per cell. It is reset to the cell's value when
        /// each edit begins, so an invalid entry falls back to that row's value.
        /// </summary>
        private TimeSpan? lastValidValue;
        
        /// <summary>
        /// Pushes the value to the source on every keystroke that leaves the box free of validation
        /// errors, so the row sees the edit before commit.
        /// </summary>
        void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            BindingExpression bindingExpression = null;
            if (Binding != null) bindingExpression = ((TimeSpanTextBox)sender).GetBindingExpression(TimeSpanTextBox.ValueProperty);

            if (bindingExpression != null && !Validation.GetHasError(((TimeSpanTextBox)sender)))
            {
                bindingExpression.UpdateSource();

                // Cache the last valid value
                if (!Validation.GetHasError(((TimeSpanTextBox)sender)))
                {
                    this.lastValidValue = ((TimeSpanTextBox)sender).Value;
                }
            }
        }

        /// <summary>
        /// Returns the value from before the edit, which the DataGrid keeps as the unedited value
        /// of the cell.
        /// </summary>
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            TimeSpanTextBox textBox = editingElement as TimeSpanTextBox;

            if (textBox != null)
            {
                textBox.Focus();
                TimeSpan? textBoxValue = textBox.Value;
                // Resets the shared cache to this row's value, so a later invalid commit reverts
                // to this row and not to a value from another row.
                this.lastValidValue = textBoxValue;
                TextCompositionEventArgs textCompositionEventArgs = editingEventArgs as TextCompositionEventArgs;
                if (textCompositionEventArgs != null)
                {
                    // When typing started the edit, the typed text replaces the content. For
                    // example, typing "5" gives the text "5" with the caret after it, at index 1.
                    string compositionTextWithOverridenNumberDecimalSeparator = textCompositionEventArgs.Text;
                    textBox.Text = compositionTextWithOverridenNumberDecimalSeparator;
                    textBox.Select(compositionTextWithOverridenNumberDecimalSeparator.Length, 0);
                }
                else
                {
                    MouseButtonEventArgs mouseButtonEventArgs = editingEventArgs as MouseButtonEventArgs;
                    // A mouse click places the caret under the pointer; keyboard or other starts,
                    // or a click that misses the text, select everything instead.
                    if (mouseButtonEventArgs == null || !PlaceCaretOnTextBox(textBox, Mouse.GetPosition(textBox)))
                    {
                        textBox.SelectAll();
                    }
                }

                return textBoxValue;
            }
            return null;
        }

        private static bool PlaceCaretOnTextBox(TextBox textBox, Point position)
        {
            // With snapToText false the index is -1 when the point is not over a character, which
            // makes the caller fall back to SelectAll.
            int index = textBox.GetCharacterIndexFromPoint(position, false);
            if (index >= 0)
            {
                textBox.Select(index, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Never refuses the commit: it always returns true, and an invalid entry is overwritten
        /// with lastValidValue and written back to the source.
        /// </summary>
        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            TimeSpanTextBox textBox = editingElement as TimeSpanTextBox;

            // If the edit value is not valid replace it by the last valid value
            if (Validation.GetHasError(textBox))
            {
                textBox.Value = this.lastValidValue;
                BindingExpression binding = null;
                if (Binding != null) binding = textBox.GetBindingExpression(TimeSpanTextBox.ValueProperty);
                if (binding != null)
                {
                    binding.UpdateSource();
                }
            }
            
            return true;
        }

        /// <summary>
        /// Only text input starts an edit; other input events, such as key presses without text,
        /// are left alone here.
        /// </summary>
        protected override void OnInput(InputEventArgs e)
        {
            if (e is TextCompositionEventArgs)
            {
                // The user began typing on the cell. Let's go right to edit mode.
                this.BeginEdit(e);
            }
        }
    }
}
