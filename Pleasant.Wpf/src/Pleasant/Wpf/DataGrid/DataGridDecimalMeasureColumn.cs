/*
 * Provides a grid column for decimal measures: cells show a DecimalMeasureLabel and switch to a
 * DecimalMeasureInputBox while editing, both bound through the column's Binding to their Value
 * property and given the column's Unit and ValueFormat. PrepareCellForEdit sets up focus and
 * selection when an edit begins, and CommitCellEdit writes the edited value back to the source.
 */
using Pleasant.Numeric.Measures;
using Pleasant.Wpf.Components;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Pleasant.Wpf.DataGrid
{
	public class DataGridDecimalMeasureColumn : DataGridMeasureColumn
	{
		protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
		{
			DecimalMeasureLabel element = new DecimalMeasureLabel { Unit = Unit, ValueFormat = ValueFormat };
			BindingBase binding = Binding;
			if (binding != null)
				BindingOperations.SetBinding(element, DecimalMeasureLabel.ValueProperty, binding);
			else
				BindingOperations.ClearBinding(element, DecimalMeasureLabel.ValueProperty);
			return element;
		}

		protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
		{
			DecimalMeasureInputBox element = new DecimalMeasureInputBox { Unit = Unit, ValueFormat = ValueFormat };
			BindingBase binding = Binding;
			if (binding != null)
				BindingOperations.SetBinding(element, DecimalMeasureInputBox.ValueProperty, binding);
			else
				BindingOperations.ClearBinding(element, DecimalMeasureInputBox.ValueProperty);
			return element;
		}

		/// <summary>
		/// Focuses the inner text box and selects all of it, so F2 or a click starts with the whole
		/// value ready to overwrite. The returned value is the unedited value the grid keeps for a
		/// cancel; any other element type yields null.
		/// </summary>
		protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
		{
			if (editingElement is DecimalMeasureInputBox textBox)
			{
				textBox.valueTextBox.Focus();
				textBox.valueTextBox.SelectAll();
				DecimalMeasureDynamic oldValue = textBox.Value;
				if (editingEventArgs is TextCompositionEventArgs textCompositionEventArgs)
				{
					// When the edit was started by typing, that text replaces the content, with
					// the caret after it; typing "7" leaves "7" with the caret at index 1.
					string newText = textCompositionEventArgs.Text;
					textBox.valueTextBox.Text = newText;
					textBox.valueTextBox.Select(newText.Length, 0);
				}
				return oldValue;
			}
			return null;
		}

		protected override bool CommitCellEdit(FrameworkElement editingElement)
		{
			if (editingElement is DecimalMeasureInputBox textBox)
			{
				// Pushes the edited Value to the source explicitly at commit; the method always
				// returns true, so this column never blocks a commit.
				BindingExpression expression = textBox.GetBindingExpression(DecimalMeasureInputBox.ValueProperty);
				if (expression != null)
					expression.UpdateSource();
			}
			return true;
		}
	}
}
