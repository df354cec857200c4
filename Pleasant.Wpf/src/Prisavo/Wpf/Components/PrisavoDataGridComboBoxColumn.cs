using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Prisavo.Wpf.Components
{
    /// <summary>
    /// Writes a combo box cell's selection to its source as soon as it changes, instead of waiting
    /// for the edit to commit. The setup flag blocks this while the editing element is being
    /// created and bound. PrepareCellForEdit clears the flag, and CellEditEnding sets it again.
    /// </summary>
    public class PrisavoDataGridComboBoxColumn : DataGridComboBoxColumn
    {
        private bool setup;

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            ComboBox c = (ComboBox)base.GenerateEditingElement(cell, dataItem);
            this.setup = true;
            // Subscribed again for each editing element; the handler removes itself at the end of
            // the edit, so only one subscription remains at a time.
            base.DataGridOwner.CellEditEnding += new EventHandler<DataGridCellEditEndingEventArgs>(this.DataGridOwner_CellEditEnding);
            c.SelectionChanged += new SelectionChangedEventHandler(this.comboBox_SelectionChanged);
            return c;
        }


        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            this.setup = false;
            return base.PrepareCellForEdit(editingElement, editingEventArgs);
        }


        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.setup)
            {
                System.Windows.Data.BindingExpression binding;
                // The binding is looked up in the same order the column's bindings are checked:
                // SelectedItem first, then SelectedValue, then Text.
                if (this.SelectedItemBinding != null)
                {
                    binding = ((ComboBox)sender).GetBindingExpression(Selector.SelectedItemProperty);
                }
                else if (this.SelectedValueBinding != null)
                {
                    binding = ((ComboBox)sender).GetBindingExpression(Selector.SelectedValueProperty);
                }
                else
                {
                    binding = ((ComboBox)sender).GetBindingExpression(ComboBox.TextProperty);
                }
                binding.UpdateSource();
            }
        }


        /// <summary>
        /// Setting setup again stops selection changes that happen as the edit ends from being
        /// pushed to the source.
        /// </summary>
        private void DataGridOwner_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ((DataGrid)sender).CellEditEnding -= new EventHandler<DataGridCellEditEndingEventArgs>(this.DataGridOwner_CellEditEnding);
            this.setup = true;
        }
    }
}
