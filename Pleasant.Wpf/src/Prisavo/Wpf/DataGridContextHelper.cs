using System.Windows;
using System.Windows.Controls;

namespace Prisavo.Wpf
{
    /// <summary>
    /// Gives DataGrid columns a DataContext that follows the grid's own. Columns are not in the
    /// visual tree, so they cannot inherit it on their own. The static constructor runs once, the
    /// first time this class is used, and registers the property on columns and a change callback
    /// on DataGrid.
    /// </summary>
    public class DataGridContextHelper
    {
        static DataGridContextHelper()
        {
            FrameworkElement.DataContextProperty.AddOwner(typeof(DataGridColumn));

            FrameworkElement.DataContextProperty.OverrideMetadata(
                typeof(DataGrid),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.Inherits,
                    OnDataContextChanged));


        }

        public static void OnDataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each change copies the new value into every current column; a column added later
            // gets it only at the next change.
            DataGrid grid = d as DataGrid;
            if (grid != null)
            {
                foreach (DataGridColumn column in grid.Columns)
                {
                    column.SetValue(FrameworkElement.DataContextProperty, e.NewValue);
                }
            }
        }
    }
}
