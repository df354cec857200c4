/*
 * Thin wrappers that forward cell and row lookups to DataGridUtilities. GetCell can be called as
 * an extension, but GetRow only as a plain static call.
 */
using Pleasant.Wpf.DataGrid;
using System.Windows;
using System.Windows.Controls;

namespace Pleasant.Wpf.Extensions
{
    public static class DataGridExtensions    
    {

        #region GetCell 

        public static DataGridCell GetCell(this System.Windows.Controls.DataGrid dataGrid, int row, int column)
        {
            return DataGridUtilities.GetCell(dataGrid, row, column);
        }

        #endregion

        public static DataGridRow GetRow(System.Windows.Controls.DataGrid dataGrid, int index)
        {
            return DataGridUtilities.GetRow(dataGrid, index);
        }

    }
}
