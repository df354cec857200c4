using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Pleasant.Wpf.DataGrid
{
	/// <summary>
	/// Bound column that hears the keys and text typed on its cells while they are not editing, as
	/// WPF's own columns do, so a column can start editing on its own input.
	/// </summary>
	public abstract class DataGridOnInputColumn : DataGridBoundColumn
	{
		static DataGridOnInputColumn()
		{
			EventManager.RegisterClassHandler(typeof(DataGridCell), UIElement.KeyDownEvent, new KeyEventHandler(OnCellInput));
			EventManager.RegisterClassHandler(typeof(DataGridCell), UIElement.TextInputEvent, new TextCompositionEventHandler(OnCellInput));
		}

		private static void OnCellInput(object sender, InputEventArgs e)
		{
			var cell = (DataGridCell)sender;
			if (!cell.IsEditing && cell.Column is DataGridOnInputColumn column)
				column.OnInput(e);
		}

		/// <summary>
		/// Input on a cell of this column that is not editing; does nothing unless overridden.
		/// </summary>
		protected virtual void OnInput(InputEventArgs e)
		{
		}

		/// <summary>
		/// Starts editing the current cell, handing e on to PrepareCellForEdit.
		/// </summary>
		protected void BeginEdit(InputEventArgs e)
		{
			if (DataGridOwner != null && DataGridOwner.BeginEdit(e))
				e.Handled = true;
		}
	}
}
