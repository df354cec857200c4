/*
 * Shows a modal list of one button per item returned by EnumNameAttribute.GetItems for an enum
 * type. Clicking a button stores that item's Object, sets DialogResult to true and closes the
 * window. Show then returns the stored object, or null if the window was cancelled or closed
 * another way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Pleasant.Wpf.Components;
using Pleasant.Core;

namespace Prisavo.Wpf.Dialogs
{
    /// <summary>
    /// pick from a list of items
    /// </summary>
    public partial class EnumSinglePickDialog : PleasantWindow
    {
        /// <summary>
        /// These dependency properties are private and hold the dialog's own state on the window
        /// instance.
        /// </summary>
        private static readonly DependencyProperty EnumTypeProperty = DependencyProperty.Register("EnumType", typeof(Type), typeof(EnumSinglePickDialog));
        private static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(EnumSinglePickDialog));

        /// <summary>
        /// show the dialog and return the selected item.
        /// if no item is selected null is returned
        /// </summary>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public static object Show(Type enumType)
        {
            EnumSinglePickDialog dialog = new EnumSinglePickDialog();
            dialog.EnumType = enumType;
            // The items are set before ShowDialog so the buttons exist when the window first
            // appears.
            dialog.itemsControl.ItemsSource = EnumNameAttribute.GetItems(enumType);

            bool? result = dialog.ShowDialog();
            // GetValueOrDefault is false for both null and false, so only a true result, set in
            // Button_Click, returns the item.
            if (result.GetValueOrDefault() && result.HasValue)
                return dialog.SelectedItem;

            return null;
        }


        /// <summary>
        /// The constructor is private, so the dialog can only be opened through Show.
        /// </summary>
        private EnumSinglePickDialog()
        {
            this.InitializeComponent();
        }

        private Type EnumType
        {
            get { return (Type)GetValue(EnumTypeProperty); }
            set { SetValue(EnumTypeProperty, value); }
        }

        private object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, so Show returns
            // null.
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            // The cast relies on each generated button's Tag holding an EnumItem.
            EnumItem enumItem = (EnumItem)button.Tag;

            SelectedItem = enumItem.Object;
            this.DialogResult = true;
            this.Close();
        }
    }
}
