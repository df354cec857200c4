/*
 * Shows and edits a decimal measurement with a unit. Display cells are DecimalMeasureLabels and
 * editing cells are DecimalMeasureInputBoxes; both are bound on Value and given the column's Unit
 * and ValueFormat. Nothing in this column pushes while typing; the commit writes the value through
 * an explicit UpdateSource.
 */
using Pleasant.Wpf.DataGrid;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Pleasant.Wpf.Components
{
    public class DataGridDecimalMeasureColumn : DataGridMeasureColumn
    {
        protected override FrameworkElement
        GenerateElement(DataGridCell cell, object dataItem)
        {
            // Unit and ValueFormat are copied when the element is built, so changing them on the
            // column affects only cells built afterwards.
            DecimalMeasureLabel lbl = new DecimalMeasureLabel{ Unit = Unit , ValueFormat = ValueFormat };
            var binding = Binding;
            if (binding != null)
            {
                BindingOperations.SetBinding(lbl, DecimalMeasureLabel.ValueProperty, binding);
            }
            else
            {
                BindingOperations.ClearBinding(lbl, DecimalMeasureLabel.ValueProperty);
            }
            return lbl;
        }

        protected override FrameworkElement
        GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            DecimalMeasureInputBox tbox = new DecimalMeasureInputBox
                { Unit = Unit, ValueFormat = ValueFormat };
            var binding = Binding;
            if (binding != null)
            {
                BindingOperations.SetBinding(tbox, DecimalMeasureInputBox.ValueProperty, binding);
            }
            else
            {
                BindingOperations.ClearBinding(tbox, DecimalMeasureInputBox.ValueProperty);
            }
            return tbox;
        }

        protected override object
        PrepareCellForEdit(FrameworkElement editingElement,
                           RoutedEventArgs editingEventArgs)
        {
            DecimalMeasureInputBox tbox = editingElement as DecimalMeasureInputBox;
            if (tbox != null)
            {
                // Focus and selection go to the inner valueTextBox rather than the control itself;
                // all text is selected first, so a start without typed input is overwritten by the
                // next keystroke.
                tbox.valueTextBox.Focus();
                tbox.valueTextBox.SelectAll();
                var uneditedValue = tbox.Value;
                TextCompositionEventArgs te =
                                 editingEventArgs as TextCompositionEventArgs;
                // A typed character replaces the text and leaves the caret after it; unlike the
                // currency column, the mouse position is not used.
                if (te != null)
                {
                    string input = te.Text;
                    tbox.valueTextBox.Text = input;
                    tbox.valueTextBox.Select(input.Length, 0);
                }
                return uneditedValue;
            }
            return null;
        }

        protected override bool
        CommitCellEdit(FrameworkElement editingElement)
        {
            DecimalMeasureInputBox tbox = editingElement as DecimalMeasureInputBox;
            if (tbox != null)
            {
                // Writes the box's Value to the source explicitly; the method returns true either
                // way, so the commit is never refused.
                tbox.GetBindingExpression(DecimalMeasureInputBox.ValueProperty).UpdateSource();
                return true;
            }
            return true;
        }

        protected override void OnInput(InputEventArgs e)
        {
            // Only text input starts an edit.
            if (e is TextCompositionEventArgs)
            {
                BeginEdit(e);
            }
        }
    }
}
