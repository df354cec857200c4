/*
 * Makes a text column push each keystroke to the bound source while a cell is being edited,
 * instead of waiting for the commit. The setup flag gates the TextBox's TextChanged handler: it is
 * raised while the editing box is built, cleared in PrepareCellForEdit, and raised again when the
 * owning grid ends the edit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Pleasant.Wpf.Components
{
    public class AutoCommittingDataGridTextColumn : DataGridTextColumn
    {
        private bool setup;

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            var textBox = (TextBox)base.GenerateEditingElement(cell, dataItem);
            setup = true;
            // Subscribed each time an editing element is built; the handler removes itself when
            // the edit ends.
            base.DataGridOwner.CellEditEnding += DataGridOwner_CellEditEnding;
            textBox.TextChanged += this.textBox_TextChanged;
            return textBox;
        }


        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            setup = false;
            return base.PrepareCellForEdit(editingElement, editingEventArgs);
        }

        void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Ignores text set while the box is being built or after the edit has ended, so only
            // the user's edits reach the source.
            if (setup)
                return;

            BindingExpression ex = null;
            if (Binding != null)
            {
                ex = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);
            }
            if (ex != null)
            {
                ex.UpdateSource();
            }
        }


        private void DataGridOwner_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            System.Windows.Controls.DataGrid grid = (System.Windows.Controls.DataGrid)sender;
            grid.CellEditEnding -= this.DataGridOwner_CellEditEnding;
            setup = true;
        }


    }
}
