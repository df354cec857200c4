/*
 * Makes a checkbox column commit as soon as the box is checked or unchecked: the base column
 * builds the editing CheckBox, and both handlers call CommitCellEdit on it at once, so the bound
 * value updates without leaving the cell.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pleasant.Wpf.Components
{
    public class DataGridAutoCommitCheckBoxColumn : DataGridCheckBoxColumn
    {
        void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CommitCellEdit((FrameworkElement)sender);
        }

        void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.CommitCellEdit((FrameworkElement)sender);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            var checkbox = (CheckBox)base.GenerateEditingElement(cell, dataItem);
            checkbox.Checked += this.CheckBox_Checked;
            checkbox.Unchecked += this.CheckBox_Unchecked;
            return checkbox;
        }

    }
}
