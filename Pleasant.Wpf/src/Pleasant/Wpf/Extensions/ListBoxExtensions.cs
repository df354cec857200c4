/*
 * Reads and sets which item sits at the top of a ListBox. The code treats the items panel's scroll
 * offset along its orientation as an item index. A VirtualizingStackPanel is looked for first,
 * then a plain StackPanel. With neither panel, the offset reads as 0 and setting it does nothing.
 * To set the top item, the code first finds the item's container index, bringing the item into
 * view if it has no container yet, and scrolls only when that index differs from the current
 * offset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pleasant.Wpf.Core;

namespace Pleasant.Wpf.Extensions
{
    public static class ListBoxExtensions
    {
        #region Public

        /// <summary>
        /// Sets the item that's displayed at the top of a listbox
        /// </summary>
        /// <param name="listBox"></param>
        /// <param name="item"></param>
        public static void SetFirstVisibleItem(this ListBox listBox, object item)
        {
            PerformScroll(listBox, item);
        }

        /// <summary>
        /// Gets the item that's displayed at the top of a listbox
        /// </summary>
        /// <param name="listBox"></param>
        /// <returns></returns>
        public static object GetFirstVisibleItem(this ListBox listBox)
        {
            if (listBox.Items.Count > 0)
            {
                int offset = listBox.GetPanelOffset();
                // The offset is used directly as an index, so a VerticalOffset of 5.0 returns
                // Items[5].
                return listBox.Items[offset];
            }

            return null;
        }

        #endregion


        #region Private

        /// <summary>
        /// Gets the panels current top item offset value
        /// </summary>
        /// <param name="listBox"></param>
        /// <returns></returns>
        private static int GetPanelOffset(this ListBox listBox)
        {
            VirtualizingStackPanel virtualizingPanel = listBox.GetPanel();

            if (virtualizingPanel != null)
            {
                // The (int) cast truncates any fractional offset, so 3.7 becomes 3.
                return (int)(virtualizingPanel.Orientation == Orientation.Horizontal ? virtualizingPanel.HorizontalOffset : virtualizingPanel.VerticalOffset);
            }

            // Fallback for a non-virtualizing StackPanel when no VirtualizingStackPanel is found.
            System.Windows.Controls.StackPanel panel = listBox.GetPanel<StackPanel>();

            if (panel != null)
            {
                return (int)(panel.Orientation == Orientation.Horizontal ? panel.HorizontalOffset : panel.VerticalOffset);
            }

            return 0;
        }

        /// <summary>
        /// Sets the panels current top item offset value
        /// </summary>
        /// <param name="listBox"></param>
        /// <param name="offset"></param>
        private static void SetPanelOffset(this ListBox listBox, int offset)
        {
            VirtualizingStackPanel virtualizingPanel = listBox.GetPanel();
            if (virtualizingPanel != null)
            {
                if (virtualizingPanel.Orientation == Orientation.Horizontal)
                    virtualizingPanel.SetHorizontalOffset(offset);
                else
                    virtualizingPanel.SetVerticalOffset(offset);
                // Stops after the virtualizing panel has been scrolled, so the StackPanel search
                // is skipped.
                return;
            }

            System.Windows.Controls.StackPanel panel = listBox.GetPanel<StackPanel>();
            if (panel != null)
            {
                if (panel.Orientation == Orientation.Horizontal)
                    panel.SetHorizontalOffset(offset);
                else
                    panel.SetVerticalOffset(offset);
            }
        }

        public static VirtualizingStackPanel GetPanel(this ListBox listBox)
        {
            return GetPanel<VirtualizingStackPanel>(listBox);
        }

        public static T GetPanel<T>(this ListBox listBox)
            where T : Visual
        {
            // The visual-tree search is delegated to DataGridUtilities.GetVisualChild.
            return DataGrid.DataGridUtilities.GetVisualChild<T>(listBox);
        }

        private static void PerformScroll(ListBox listBox, object item)
        {
            DependencyObject container = listBox.ItemContainerGenerator.ContainerFromItem(item);
            // A virtualized item may have no container yet; ScrollIntoView brings it into view so
            // the second lookup can find one.
            if (container == null)
            {
                listBox.ScrollIntoView(item);
                container = listBox.ItemContainerGenerator.ContainerFromItem(item);
            }
            // If there is still no container, nothing is scrolled.
            if (container != null)
            {
                int index = listBox.ItemContainerGenerator.IndexFromContainer(container);
                // Skips scrolling when the item is already at the offset it would be moved to.
                if (GetPanelOffset(listBox) != index)
                {
                    SetPanelOffset(listBox, index);
                }
            }
        }

        #endregion
    }
}
