/*
 * Provides a grid column that shows an enum value as text and edits it in an EnumComboBox filled
 * from EnumType. The column's Binding drives the text block's Value and the combo box's
 * SelectedValue. OnInput watches keys on the unedited cell: F4, Alt+Down or Alt+Up starts the edit
 * and passes that event to PrepareCellForEdit, which then opens the drop-down at once.
 * CommitCellEdit writes the selection back to the source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Pleasant.Wpf.DataGrid
{
	public class DataGridEnumComboBoxColumn : DataGridOnInputColumn
	{
		public Type EnumType
		{
			get => (Type)GetValue(EnumTypeProperty);
			set => SetValue(EnumTypeProperty, value);
		}

		/// <summary>
		/// The enum type whose values fill the editing combo box; it is read only when an editing
		/// element is created.
		/// </summary>
		public static readonly DependencyProperty EnumTypeProperty =
			DependencyProperty.Register(
				nameof(EnumType),
				typeof(Type),
				typeof(DataGridEnumComboBoxColumn));

		protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
		{
			var element = new Pleasant.Wpf.Components.EnumTextBlock();
			var binding = Binding;
			if (binding != null)
				BindingOperations.SetBinding(element, Pleasant.Wpf.Components.EnumTextBlock.ValueProperty, binding);
			else
				BindingOperations.ClearBinding(element, Pleasant.Wpf.Components.EnumTextBlock.ValueProperty);
			return element;
		}

		protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
		{
			var element = new Pleasant.Wpf.Components.EnumComboBox { EnumType = EnumType };
			var binding = Binding;
			if (binding != null)
				BindingOperations.SetBinding(element, Pleasant.Wpf.Components.EnumComboBox.SelectedValueProperty, binding);
			else
				BindingOperations.ClearBinding(element, Pleasant.Wpf.Components.EnumComboBox.SelectedValueProperty);
			return element;
		}

		protected override bool CommitCellEdit(FrameworkElement editingElement)
		{
			if (editingElement is Pleasant.Wpf.Components.EnumComboBox enumComboBox)
			{
				var expression = enumComboBox.GetBindingExpression(Pleasant.Wpf.Components.EnumComboBox.SelectedValueProperty);
				if (expression != null)
					expression.UpdateSource();
			}
			return true;
		}

		/// <summary>
		/// Returns the current selection as the unedited value for a cancel. The drop-down opens
		/// only when the edit was started by one of the opening keys, so F2 or a click gives a
		/// closed but focused combo box.
		/// </summary>
		protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
		{
			if (editingElement is Pleasant.Wpf.Components.EnumComboBox enumComboBox)
			{
				enumComboBox.Focus();
				var oldValue = enumComboBox.SelectedValue;
				if (IsComboBoxOpeningInputEvent(editingEventArgs))
					enumComboBox.IsDropDownOpen = true;
				return oldValue;
			}
			return null;
		}

		/// <summary>
		/// Handling the event stops the grid from also treating the key as ordinary input; other
		/// keys pass through untouched.
		/// </summary>
		protected override void OnInput(InputEventArgs e)
		{
			if (IsComboBoxOpeningInputEvent(e))
			{
				// DataGridOwner.BeginEdit conveniently passes along e to PrepareCellForEdit
				DataGridOwner.BeginEdit(e);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Only key-down events count. While Alt is held, WPF reports Key.System and puts the real
		/// key in SystemKey, so Alt+Down arrives as System/Down and resolves to Down with altDown
		/// true, which opens. Plain F4 also opens, but Alt+F4 does not, and neither does Down
		/// without Alt.
		/// </summary>
		private static bool IsComboBoxOpeningInputEvent(RoutedEventArgs e)
		{
			if (e is KeyEventArgs keyEventArgs && (keyEventArgs.KeyStates & KeyStates.Down) == KeyStates.Down)
			{
				Key key = keyEventArgs.Key == Key.System ? keyEventArgs.SystemKey : keyEventArgs.Key;
				bool altDown = (keyEventArgs.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
				return (key == Key.F4 && !altDown) || ((key == Key.Down || key == Key.Up) && altDown);
			}
			else
				return false;
		}
	}
}
