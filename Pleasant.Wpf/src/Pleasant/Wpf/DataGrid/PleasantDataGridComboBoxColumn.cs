/*
 * Extends the standard combo box column so that every selection the user makes during an edit is
 * written to the source at once, not only when the cell commits. The setup flag suppresses these
 * writes from the moment the editor is created until PrepareCellForEdit, and again once the edit
 * is ending.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Pleasant.Wpf.DataGrid
{
	public class PleasantDataGridComboBoxColumn : DataGridComboBoxColumn
	{
		/// <summary>
		/// True while selection changes come from the editor being created or closed rather than
		/// from the user.
		/// </summary>
		private bool setup;

		protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
		{
			var element = (ComboBox)base.GenerateEditingElement(cell, dataItem);
			setup = true;
			// Subscribed for each editing element created; the handler removes itself when the
			// edit ends.
			DataGridOwner.CellEditEnding += new System.EventHandler<DataGridCellEditEndingEventArgs>(DataGridOwner_CellEditEnding);
			element.SelectionChanged += new SelectionChangedEventHandler(comboBox_SelectionChanged);
			return element;
		}

		protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
		{
			setup = false;
			return base.PrepareCellForEdit(editingElement, editingEventArgs);
		}

		private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!setup)
			{
				BindingExpression expression;
				// Updates whichever binding the column uses, checked in order: SelectedItem first,
				// then SelectedValue, then Text.
				if (SelectedItemBinding != null)
					expression = ((ComboBox)sender).GetBindingExpression(ComboBox.SelectedItemProperty);
				else if (SelectedValueBinding != null)
					expression = ((ComboBox)sender).GetBindingExpression(ComboBox.SelectedValueProperty);
				else
					expression = ((ComboBox)sender).GetBindingExpression(ComboBox.TextProperty);
				if (expression != null)
					expression.UpdateSource();
			}
		}

		private void DataGridOwner_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			((System.Windows.Controls.DataGrid)sender).CellEditEnding -= new System.EventHandler<DataGridCellEditEndingEventArgs>(DataGridOwner_CellEditEnding);
			// Turns writes off again so selection changes while the editor closes do not reach the
			// source.
			setup = true;
		}
	}
}
