/*
 * Lets the user choose an item from a context menu instead of a drop-down list, while the
 * control's content shows whatever the caller puts there. Opening the context menu builds a fresh
 * menu with one entry per element of ItemsSource, each labelled through DisplayMemberPath.
 * Clicking an entry stores it in SelectedItem and then raises ItemSelected with the same item, so
 * bindings see the new value before handlers run.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Pleasant.Wpf.Components
{
    public class AlternateDisplayComboBox : ContentControl
    {
        public static readonly DependencyProperty ItemsSourceProperty;
        public static readonly DependencyProperty DisplayMemberPathProperty;
        public static readonly DependencyProperty SelectedItemProperty;

        static AlternateDisplayComboBox()
        {
            // These properties are registered without metadata, so they default to null and have
            // no change callbacks.
            ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AlternateDisplayComboBox));
            DisplayMemberPathProperty = DependencyProperty.Register("DisplayMemberPath", typeof(string), typeof(AlternateDisplayComboBox));
            SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(Object), typeof(AlternateDisplayComboBox));
            // Points the default style key at this type so a theme style for it is looked up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AlternateDisplayComboBox), new FrameworkPropertyMetadata(typeof(AlternateDisplayComboBox)));
        }

        public AlternateDisplayComboBox()
        {
            // Handling the ContextMenu command lets the usual context-menu gestures open the item
            // menu.
            CommandBinding binding = new CommandBinding(ApplicationCommands.ContextMenu);
            binding.Executed += binding_Executed;
            this.CommandBindings.Add(binding);
        }

        protected virtual void binding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A new menu is built on every request, so it always reflects the current ItemsSource.
            ContextMenu cm = new ContextMenu();            

            if (ItemsSource != null)
            {
                foreach (Object item in ItemsSource)
                {
                    MenuItem cmi = new MenuItem();
                    // The item is kept in Tag so the click handler can recover it without looking
                    // it up again.
                    cmi.Tag = item;
                    // Each header is bound to DisplayMemberPath on its own item. For example, a
                    // path of "Name" shows each item's Name property.
                    Binding itemDisplayMemberBinding = new Binding(DisplayMemberPath) {Source = item};
                    cmi.SetBinding(HeaderedItemsControl.HeaderProperty, itemDisplayMemberBinding);
                    cmi.Click += cmi_Click;
                    cm.Items.Add(cmi);
                }
            }
            cm.PlacementTarget = (AlternateDisplayComboBox)sender;
            cm.IsOpen = true;
        }

        protected void cmi_Click(object sender, RoutedEventArgs e)
        {   
            // set the selected item on the control
            Object item = ((MenuItem) sender).Tag;
            SelectedItem = item;

            // raise an event
            ItemSelectedEventArgs args = new ItemSelectedEventArgs {SelectedItem = item};
            // Handlers are invoked only when at least one is attached.
            if (ItemSelected != null)
            {
                ItemSelected(this, args);
            }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public String DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        public Object SelectedItem
        {
            get { return (Object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
    }

    public class ItemSelectedEventArgs : EventArgs
    {
        public Object SelectedItem { get; set; }
    }
}
