/*
 * Shows the items of Items as a list of check boxes and keeps the ticks in step with the
 * SelectedItems list in both directions. Each row is a CheckBoxItem wrapping one source item. The
 * value kept in SelectedItems is not the item itself but the value read from it along
 * SelectedValuePath through DelegateBuilder. Changes to Items, SelectedItems or ItemTemplate, a
 * Reset of SelectedItems, and Loaded all rebuild every row through UpdateListBox, while Add,
 * Remove and Replace on SelectedItems only retick existing rows. Ticking a row writes back into
 * SelectedItems, and Unloaded detaches the handlers that Loaded and the property callback attach.
 */
using Pleasant.DependencyInjection;
using Pleasant.Reflection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Interaction logic for CheckBoxListBox.xaml
    /// </summary>
    public partial class CheckBoxListBox : UserControl, INotifyPropertyChanged
    {
        // Fields
        private static readonly DataTemplate _DefaultItemTemplate;

        /// <summary>
        /// Items, SelectedItems and ItemTemplate share propertyChangedCallback, so replacing any of
        /// them rebuilds every row.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IEnumerable), typeof(CheckBoxListBox),
                      new FrameworkPropertyMetadata(new PropertyChangedCallback(propertyChangedCallback)));

        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(IList), typeof(CheckBoxListBox),
                      new FrameworkPropertyMetadata(new PropertyChangedCallback(propertyChangedCallback)));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(CheckBoxListBox),
                      new FrameworkPropertyMetadata(_DefaultItemTemplate, new PropertyChangedCallback(propertyChangedCallback)));

        /// <summary>
        /// Changing this path replaces ItemTemplate, which in turn runs propertyChangedCallback and
        /// rebuilds the list.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyProperty.Register("DisplayMemberPath", typeof(string), typeof(CheckBoxListBox),
                      new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(DisplayMemberPathChanged)));

        /// <summary>
        /// This is the path read from each item to get the value stored in, and looked up in,
        /// SelectedItems. It has no change callback, so existing ticks are not recomputed when it
        /// changes; only later lookups use the new path.
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty = DependencyProperty.Register("SelectedValuePath", typeof(string), typeof(CheckBoxListBox),
                      new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// The callback only re-announces the change through INotifyPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(CheckBoxListBox),
                      new FrameworkPropertyMetadata(false, new PropertyChangedCallback(isReadOnlyChangedCallback)));



        // StaticMethods

        static CheckBoxListBox()
        {
            // Builds a template that shows the whole item as wrapping text, since a Binding with
            // no path binds to the row's data context itself.
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(TextBlock));
            factory.SetBinding(TextBlock.TextProperty, new Binding());
            factory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);

            _DefaultItemTemplate = new DataTemplate() { VisualTree = factory };
        }

        // Constructors

        public CheckBoxListBox()
        {
            InitializeComponent();
            // Handlers are attached again on every Loaded because UserControl_Unloaded detaches
            // them.
            Loaded += CheckBoxListBox_Loaded;
        }

        // Properties
        public IEnumerable Items
        {
            get
            {
                return (IEnumerable)GetValue(ItemsProperty);
            }
            set
            {
                SetValue(ItemsProperty, value);
            }
        }

        public IList SelectedItems
        {
            get
            {
                return (IList)GetValue(SelectedItemsProperty);
            }
            set
            {
                SetValue(SelectedItemsProperty, value);
            }
        }

        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ItemTemplateProperty);
            }
            set
            {
                SetValue(ItemTemplateProperty, value);
            }
        }

        public string DisplayMemberPath
        {
            get
            {
                return (string)GetValue(DisplayMemberPathProperty);
            }
            set
            {
                SetValue(DisplayMemberPathProperty, value);
            }
        }

        static void DisplayMemberPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CheckBoxListBox list = d as CheckBoxListBox;

            // Set the item template to use the display member as the text value for the CheckBox
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(TextBlock));
            // Example: with DisplayMemberPath "Name", each row's TextBlock shows that item's Name
            // property.
            Binding binding = new Binding((string)e.NewValue);
            factory.SetBinding(TextBlock.TextProperty, binding);
            factory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);

            // Assigning ItemTemplate goes through propertyChangedCallback, so this also rebuilds
            // the rows.
            list.ItemTemplate = new DataTemplate() { VisualTree = factory };
        }

        public string SelectedValuePath
        {
            get
            {
                return (string)GetValue(SelectedValuePathProperty);
            }
            set
            {
                SetValue(SelectedValuePathProperty, value);
            }
        }


        // MethodsCallbacks
        static void propertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is shared, so the property name decides which collection's handler is
            // moved from the old value to the new one.
            CheckBoxListBox list = d as CheckBoxListBox;
            if (e.Property.Name == "SelectedItems")
            {
                // Remove the old event handler if available
                if (e.OldValue != null && e.OldValue is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)e.OldValue).CollectionChanged -=
                        new NotifyCollectionChangedEventHandler(list.CheckBoxListBox_CollectionChanged);

                // Subscribe to the new collection - so updates in it can call update
                if (e.NewValue != null && e.NewValue is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)e.NewValue).CollectionChanged +=
                        new NotifyCollectionChangedEventHandler(list.CheckBoxListBox_CollectionChanged);
            }

            if (e.Property.Name == "Items")
            {
                // Remove the old event handler if available
                if (e.OldValue != null && e.OldValue is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)e.OldValue).CollectionChanged -=
                        new NotifyCollectionChangedEventHandler(list.CheckBoxListBox_ItemsCollectionChanged);

                // Subscribe to the new collection - so updates in it can call update
                if (e.NewValue != null && e.NewValue is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)e.NewValue).CollectionChanged +=
                        new NotifyCollectionChangedEventHandler(list.CheckBoxListBox_ItemsCollectionChanged);
            }

            // Runs for every property registered with this callback, including ItemTemplate, so
            // the rows are rebuilt even when only the template changed.
            list.UpdateListBox();
        }

        // When the SelectedItems collection is modified (outside of this control)
        // relay those changes into our View (this control's listbox + checkboxes)
        protected virtual void CheckBoxListBox_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Rows exist only after UpdateListBox has built them; with no rows there is nothing to
            // tick.
            CheckBoxList<Object> list = (CheckBoxList<Object>)listBox.ItemsSource;
            if (list == null)
                return;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Add the item(s) to the View
                foreach (object item in e.NewItems)
                {
                    foreach (CheckBoxItem<Object> uiItem in list)
                    {
                        // SelectedItems holds resolved values, so the value each item resolves to
                        // is compared with Equals.
                        if (Equals(GetBoundValue(uiItem), item))
                        {
                            // If setting IsChecked raises PropertyChanged into
                            // CheckBoxItem_PropertyChanged, its Contains check finds the value
                            // already present and does not add it again.
                            uiItem.IsChecked = true;
                            // Removing before adding keeps a single subscription even when
                            // UpdateListBox already subscribed this row.
                            uiItem.PropertyChanged -= CheckBoxItem_PropertyChanged;
                            uiItem.PropertyChanged += new PropertyChangedEventHandler(CheckBoxItem_PropertyChanged);
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Remove the item(s) from the View
                foreach (object item in e.OldItems)
                {
                    foreach (CheckBoxItem<Object> uiItem in list)
                    {
                        // Example: with SelectedValuePath "Id", removing 5 from SelectedItems
                        // unticks every row whose item has Id 5.
                        if (Equals(GetBoundValue(uiItem), item))
                        {
                            uiItem.IsChecked = false;
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                // Replace with the new item
                foreach (object item in e.NewItems)
                {
                    foreach (CheckBoxItem<Object> uiItem in list)
                    {
                        // Unlike Add and Remove, Replace compares the raw item by reference, not
                        // the value read along SelectedValuePath.
                        if (uiItem.Item == item)
                        {
                            uiItem.IsChecked = true;
                            uiItem.PropertyChanged += new PropertyChangedEventHandler(CheckBoxItem_PropertyChanged);
                        }
                    }
                }

                // deselect the old
                foreach (object item in e.OldItems)
                {
                    foreach (CheckBoxItem<Object> uiItem in list)
                    {
                        if (uiItem.Item == item)
                        {
                            uiItem.IsChecked = false;
                            uiItem.PropertyChanged -= CheckBoxItem_PropertyChanged;
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no item lists, so all rows are rebuilt from the current
                // SelectedItems.
                UpdateListBox();
            }
        }

        protected virtual void CheckBoxListBox_ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to Items, whatever its action, rebuilds all rows, so the ticks are
            // recomputed from SelectedItems.
            UpdateListBox();
        }

        protected virtual void UpdateListBox()
        {
            // Both collections are needed to decide the ticks; if either is missing, the list is
            // emptied.
            if (Items == null || SelectedItems == null)
            {
                listBox.ItemsSource = null;
                return;
            }

            // Detach the old event handlers, if available
            if (listBox.ItemsSource != null)
            {
                // Old rows are unhooked so that they can no longer write into SelectedItems after
                // being replaced.
                CheckBoxList<Object> oldList = (CheckBoxList<Object>)listBox.ItemsSource;
                foreach (CheckBoxItem<Object> checkBoxItem in oldList)
                {
                    checkBoxItem.PropertyChanged -= CheckBoxItem_PropertyChanged;
                }
            }

            // create a new return ready for UI binding
            listBox.ItemsSource = new CheckBoxList<Object>(Items);

            // then inspect this return and replace CheckBox list items using the 
            // properties of the original
            Object boundVal;
            foreach (CheckBoxItem<Object> checkBoxItem in (CheckBoxList<Object>)listBox.ItemsSource)
            {
                // The value is resolved from each item's runtime type, so a list of mixed types
                // reads the path on each type separately.
                boundVal = Service.Get<DelegateBuilder>().PropertyChain<Object, Object>(checkBoxItem.Item.GetType(), SelectedValuePath, true).Invoke(checkBoxItem.Item);
                // IsChecked is set before the handler is attached, so copying the initial state
                // from SelectedItems does not write back into it.
                checkBoxItem.IsChecked = SelectedItems.Contains(boundVal);
                checkBoxItem.PropertyChanged += new PropertyChangedEventHandler(CheckBoxItem_PropertyChanged);
            }
        }


        void CheckBoxItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes on the row are ignored.
            if (e.PropertyName == "IsChecked")
            {
                CheckBoxItem<Object> checkBoxItem = (CheckBoxItem<Object>)sender;
                object boundVal = Service.Get<DelegateBuilder>().PropertyChain<Object, Object>(checkBoxItem.Item.GetType(), SelectedValuePath, true).Invoke(checkBoxItem.Item);
                if (checkBoxItem.IsChecked)
                {
                    // The Contains guards keep SelectedItems free of duplicates. Example: ticking
                    // a row whose item has Id 5 adds 5 once, and a repeated tick notification for
                    // that row adds nothing.
                    if (!SelectedItems.Contains(boundVal))
                        SelectedItems.Add(boundVal);
                }
                else
                {
                    // When SelectedItems raises CollectionChanged for this Remove, the Remove
                    // branch of CheckBoxListBox_CollectionChanged unticks the same row, which is
                    // already unticked.
                    if (SelectedItems.Contains(boundVal))
                        SelectedItems.Remove(boundVal);
                }
            }
        }

        /// <summary>
        /// Relays the dependency property change to INotifyPropertyChanged listeners under the name
        /// IsReadOnly, so bindings that watch this control through that interface are told about
        /// it.
        /// </summary>
        static void isReadOnlyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CheckBoxListBox checkboxlist = d as CheckBoxListBox;
            checkboxlist.NotifyPropertyChanged("IsReadOnly");
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        // Events
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing before the rows have been built.
            if (listBox.ItemsSource != null)
            {
                // set everything true - ctrlchanged event will fire when the collection updates
                CheckBoxList<Object> list = (CheckBoxList<Object>)listBox.ItemsSource;
                foreach (CheckBoxItem<Object> checkBoxItem in list)
                {
                    // When a row raises PropertyChanged for this, CheckBoxItem_PropertyChanged
                    // adds the row's value only if it is absent, so rows that were already ticked
                    // add nothing.
                    checkBoxItem.IsChecked = true;
                }
            }
        }
        private void SelectNone_Click(object sender, RoutedEventArgs e)
        {
            if (listBox.ItemsSource != null)
            {
                // set everything false - ctrlchanged event will fire when the collection updates
                CheckBoxList<Object> list = (CheckBoxList<Object>)listBox.ItemsSource;
                foreach (CheckBoxItem<Object> checkBoxItem in list)
                {
                    // Likewise, each row's value is removed from SelectedItems only if it is
                    // present there.
                    checkBoxItem.IsChecked = false;
                }
            }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // If there are no events hooked up - null refs were
            // being generated everywhere when lists went null and controls were unloaded
            if (listBox != null && listBox.ItemsSource != null)
            {
                CheckBoxList<Object> oldList = (CheckBoxList<Object>)listBox.ItemsSource;
                foreach (CheckBoxItem<Object> checkBoxItem in oldList)
                {
                    checkBoxItem.PropertyChanged -= CheckBoxItem_PropertyChanged;
                }
            }

            // The collection handlers are detached as well; CheckBoxListBox_Loaded attaches them
            // again when the control is loaded once more.
            if (Items != null && Items is INotifyCollectionChanged)
                ((INotifyCollectionChanged)Items).CollectionChanged -= CheckBoxListBox_ItemsCollectionChanged;

            if (SelectedItems != null && SelectedItems is INotifyCollectionChanged)
                ((INotifyCollectionChanged)SelectedItems).CollectionChanged -= CheckBoxListBox_CollectionChanged;
        }

        private void CheckBoxListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps one subscription when propertyChangedCallback already
            // attached the handler while the property was being set.
            if (Items is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)Items).CollectionChanged -= CheckBoxListBox_ItemsCollectionChanged;
                ((INotifyCollectionChanged)Items).CollectionChanged += CheckBoxListBox_ItemsCollectionChanged;
            }

            if (SelectedItems is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)SelectedItems).CollectionChanged -= CheckBoxListBox_CollectionChanged;
                ((INotifyCollectionChanged)SelectedItems).CollectionChanged += CheckBoxListBox_CollectionChanged;
            }

            // Rebuilds the rows so the ticks match SelectedItems as it stands at load time.
            UpdateListBox();
        }

        /// <summary>
        /// This is the shared lookup used by CheckBoxListBox_CollectionChanged. It reads
        /// SelectedValuePath at call time, so it follows the current path rather than the one used
        /// when the rows were built.
        /// </summary>
        private object GetBoundValue(CheckBoxItem<Object> checkBoxItem)
        {
            return Service.Get<DelegateBuilder>().PropertyChain<Object, Object>(checkBoxItem.Item.GetType(), SelectedValuePath, true).Invoke(checkBoxItem.Item);
        }

    }

}
