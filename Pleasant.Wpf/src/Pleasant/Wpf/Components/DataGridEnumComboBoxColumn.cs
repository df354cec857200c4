/*
 * Shows an enum value in an EnumTextBlock and edits it in an EnumComboBox built for the column's
 * EnumType, bound on SelectedValue. An edit starts from the keyboard only when the key is one that
 * opens a combo box, and PrepareCellForEdit then opens the drop-down; CommitCellEdit writes the
 * selection to the source.
 */
using Pleasant.Wpf.DataGrid;
using System.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Pleasant.Wpf.Components
{
    public class DataGridEnumComboBoxColumn : DataGridOnInputColumn
    {
        /// <summary>
        /// Registered without metadata, so it is null until set; it is copied into each
        /// EnumComboBox when the editing element is built.
        /// </summary>
        public static readonly DependencyProperty EnumTypeProperty =
                     DependencyProperty.Register("EnumType", typeof(Type),
                     typeof(DataGridEnumComboBoxColumn));

        public Type EnumType
        {
            get { return (Type)GetValue(EnumTypeProperty); }
            set { SetValue(EnumTypeProperty, value); }
        }

        protected override FrameworkElement
        GenerateElement(DataGridCell cell, object dataItem)
        {
            EnumTextBlock lbl = new EnumTextBlock();
            var binding = Binding;
            if (binding != null)
            {
                BindingOperations.SetBinding(lbl, EnumTextBlock.ValueProperty, binding);
            }
            else
            {
                BindingOperations.ClearBinding(lbl, EnumTextBlock.ValueProperty);
            }
            return lbl;
        }

        protected override FrameworkElement
        GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            EnumComboBox cmbox = new EnumComboBox { EnumType = EnumType };
            var binding = Binding;
            if (binding != null)
            {
                BindingOperations.SetBinding(cmbox, EnumComboBox.SelectedValueProperty,
                    binding);
            }
            else
            {
                BindingOperations.ClearBinding(cmbox, EnumComboBox.SelectedValueProperty);
            }
            return cmbox;
        }
        protected override bool
        CommitCellEdit(FrameworkElement editingElement)
        {
            EnumComboBox cmbox = editingElement as EnumComboBox;
            if (cmbox != null)
            {
                // Explicit push of the selected value; the commit is never refused.
                cmbox.GetBindingExpression(EnumComboBox.SelectedValueProperty).UpdateSource();
            }
            return true;
        }

        protected override object
        PrepareCellForEdit(FrameworkElement editingElement,
                           RoutedEventArgs editingEventArgs)
        {
            EnumComboBox cmbox = editingElement as EnumComboBox;
            if (cmbox != null)
            {
                cmbox.Focus();
                // Returned so the grid can restore this value if the edit is cancelled.
                var uneditedValue = cmbox.SelectedValue;
                if (IsComboBoxOpeningInputEvent(editingEventArgs))
                {
                    cmbox.IsDropDownOpen = true;
                }
                return uneditedValue;
            }
            return null;
        }
        protected override void OnInput(InputEventArgs e)
        {
            // Other input, including plain typing, does not begin an edit in this column.
            if (IsComboBoxOpeningInputEvent(e))
                BeginEdit(e);
        }

        /// <summary>
        /// Accepts only key-down events: F4 without Alt, or Up or Down with Alt. While Alt is held,
        /// the key arrives as Key.System with the real key in SystemKey, so that key is swapped in
        /// first. Example: Alt+Down gives Key.System, SystemKey Down and Alt set, so the result is
        /// true; Alt+F4 gives false; any input that is not a key event gives false.
        /// </summary>
        private static bool IsComboBoxOpeningInputEvent(RoutedEventArgs e)
        {
            bool isAltDown;
            KeyEventArgs args = e as KeyEventArgs;
            if (args != null && (args.KeyStates & KeyStates.Down) == KeyStates.Down)
            {
                isAltDown = (args.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Alt) == System.Windows.Input.ModifierKeys.Alt;
                Key actualKey = args.Key;
                if (actualKey == Key.System)
                {
                    actualKey = args.SystemKey;
                }
                return (actualKey == Key.F4 && !isAltDown || ((actualKey == Key.Up || actualKey == Key.Down) && isAltDown));
            }
            return false;
        }
    }
}
