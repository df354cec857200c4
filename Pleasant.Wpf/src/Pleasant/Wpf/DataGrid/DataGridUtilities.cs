/*
 * Finds rows and cells of a WPF DataGrid by index, including ones not yet realized because of
 * virtualization. GetCell finds the row through GetRow, searches it with GetVisualChild for the
 * cells presenter, and asks it for the column's container, scrolling the grid into view where a
 * container does not exist yet. Any of these can still return null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Pleasant.Wpf.DataGrid
{
	public class DataGridUtilities
	{
		public static DataGridCell GetCell(System.Windows.Controls.DataGrid dataGrid, int row, int column)
		{
			var rowContainer = GetRow(dataGrid, row);
			if (rowContainer != null)
			{
				// The cells presenter exists only after the row's template has been applied, so
				// the template is applied once and the search is repeated.
				var presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
				if (presenter == null)
				{
					rowContainer.ApplyTemplate();
					presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
					if (presenter == null)
						return null;
				}
				var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
				if (cell == null)
				{
					// A virtualized column has no container until it is scrolled into view, so the
					// grid scrolls to it and asks again.
					dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
					cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
				}
				return cell;
			}
			return null;
		}

		public static DataGridRow GetRow(System.Windows.Controls.DataGrid dataGrid, int index)
		{
			var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
			if (row == null)
			{
				// Forces layout and scrolls the item into view so a virtualized row gets a
				// container, then asks again.
				if (dataGrid.Items.Count > 0)
				{
					dataGrid.UpdateLayout();
					dataGrid.ScrollIntoView(dataGrid.Items[index]);
				}
				row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
			}
			return row;
		}

		/// <summary>
		/// Searches depth-first and returns the first match: each child is tested, then its
		/// subtree, before the next sibling. It returns null when nothing matches.
		/// </summary>
		public static T GetVisualChild<T>(Visual parent) where T : Visual
		{
			T child = default(T);
			var n = VisualTreeHelper.GetChildrenCount(parent);
			for (var i = 0; i < n; i++)
			{
				var visualChild = (Visual)VisualTreeHelper.GetChild(parent, i);
				child = visualChild as T;
				if (child == null)
					child = GetVisualChild<T>(visualChild);
				if (child != null)
					break;
			}
			return child;
		}
	}
}
