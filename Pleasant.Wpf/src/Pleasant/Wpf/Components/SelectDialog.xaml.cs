/*
 * A dialog that lists items as check boxes and writes the choices back into the caller's list.
 * When the window loads, each item starts ticked if selectedItems already contains it. When it
 * closes, ticked items missing from the list are added and unticked items are removed. The list is
 * changed in place, so the caller sees the result through the same IList it passed in.
 */
using System;
using System.Collections;
using System.Windows;

namespace Pleasant.Wpf.Components
{
    public partial class SelectDialog
    {
        private readonly IEnumerable items;
        /// <summary>
        /// Owned by the caller, and edited in place when the window closes.
        /// </summary>
        private readonly IList selectedItems;

        public SelectDialog(IEnumerable items, IList selectedItems, string title)
        {
            InitializeComponent();

            this.items = items;
            this.selectedItems = selectedItems;
            Title = title;
        }

        /// <summary>
        /// Uses the fixed title "Select Dialog".
        /// </summary>
        public SelectDialog(IEnumerable items, IList selectedItems)
            : this (items, selectedItems, "Select Dialog")
        {
           
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Each item is checked against selectedItems once, using the list's own Contains
            // equality, to set its starting tick.
            listBox.ItemsSource = new CheckBoxList<object> (items, value => selectedItems.Contains(value));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // This cast relies on Window_Loaded having set ItemsSource to a CheckBoxList<object>.
            foreach (CheckBoxItem<object> checkedBoxItem in listBox.ItemsSource)
            {
                if (checkedBoxItem.IsChecked)
                {
                    // The Contains guards stop items being added twice and skip removing items
                    // that are already absent.
                    if (!selectedItems.Contains(checkedBoxItem.Item))
                        selectedItems.Add(checkedBoxItem.Item);
                }
                else
                    if (selectedItems.Contains(checkedBoxItem.Item))
                        selectedItems.Remove(checkedBoxItem.Item);
            }

            Close();
        }

    }
}
