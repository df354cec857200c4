/*
 * Finds the row and cell containers of a WPF Toolkit DataGrid by index. The row is looked up in
 * the item container generator; the cell is then looked up in the row's cells presenter, found by
 * a depth-first search of the visual tree. Where virtualization has not yet created a container,
 * the grid is scrolled to the item and the lookup is tried once more, so the grid's scroll
 * position can change as a side effect. Null is returned when nothing is found.
 */
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using System.Windows.Media;
using Microsoft.Windows.Controls.Primitives;

namespace Prisavo.Wpf.Components
{
    public class DataGridUtilities
    {
        public static DataGridCell GetCell(Microsoft.Windows.Controls.DataGrid dataGrid, int row, int column)
        {
            DataGridRow rowContainer = GetRow(dataGrid, row);

            if (rowContainer != null)
            {
                // The presenter lies inside the row's template, so the search walks the row's
                // visual tree instead of reading a property.
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    // a freshly realized row may not have its template applied yet
                    rowContainer.ApplyTemplate();
                    presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                    if (presenter == null)
                    {
                        return null;
                    }
                }

                // try to get the cell but it may possibly be virtualized
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                if (cell == null)
                {
                    // now try to bring into view and retreive it
                    dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                    cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        public static DataGridRow GetRow(Microsoft.Windows.Controls.DataGrid dataGrid, int index)
        {
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                if (dataGrid.Items.Count > 0)
                {
                    dataGrid.ScrollIntoView(dataGrid.Items[index]);
                }
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Depth-first: each child is tested and then its subtree searched before moving to the
        /// next sibling, so the first match in that order is returned, or null if there is none.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
    }
}
