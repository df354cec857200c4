/*
 * A DataGrid subclass that adds Shift+Tab column movement that keeps editing, keyboard focus for
 * custom editing elements, and combo box column item lists resolved against the grid's
 * DataContext. It can also add an optional up/down row-reorder column, CSV export from a context
 * menu, and a row double-click event. Its own ItemsSource property holds the caller's collection;
 * a change callback wraps or unwraps that collection before handing it to the base grid.
 * DataContext changes and initialization both re-point combo box column bindings. BeginningEdit
 * and CellEditEnding keep an edit flag that the Shift+Tab handler reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Documents;
using System.Collections;

using Pleasant.Collections;
using Pleasant.Wpf.Collections;
using Pleasant.Core;
using System.Collections.Specialized;
namespace Pleasant.Wpf.Database
{
    public class PleasantDataGrid : System.Windows.Controls.DataGrid
    {
        /// <summary>
        /// True between BeginningEdit and CellEditEnding; Shift+Tab reads it to decide whether to
        /// start editing again in the new column.
        /// </summary>
        bool _isEditingCell;
        /// <summary>
        /// No default is given in the metadata, so it starts false; each change rebuilds the
        /// context menu.
        /// </summary>
        public static readonly DependencyProperty AllowExportToCsvProperty =
            DependencyProperty.Register("AllowExportToCsv", typeof(bool), typeof(PleasantDataGrid),
            new PropertyMetadata(AllowExportToCsvChanged));

        private static void AllowExportToCsvChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PleasantDataGrid)d).RebuildContextMenu();
        }


        /// <summary>
        /// Read only in OnInitialized, so setting it after initialization adds no reorder column.
        /// </summary>
        public static readonly DependencyProperty CanUserSortRowsProperty =
            DependencyProperty.Register("CanUserSortRows", typeof(bool), typeof(PleasantDataGrid));

        /// <summary>
        /// Registered on this type and separate from the base grid's property; its change callback
        /// converts the value and assigns it to base.ItemsSource.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(PleasantDataGrid),
            new PropertyMetadata(null, ItemsSourceChanged));
        static PleasantDataGrid()
        {
            // Grid columns are not in the visual tree and do not inherit DataContext, so each
            // DataContext change pushes the new value into the combo box columns' binding proxies.
            System.Windows.FrameworkElement.DataContextProperty.OverrideMetadata(
                typeof(PleasantDataGrid), new FrameworkPropertyMetadata(OnDataContextChanged));
        }

        public static void OnDataContextChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            ((PleasantDataGrid)d).PropagateDataContext();
        }

        public PleasantDataGrid()
            : base()
        {
            AutoGenerateColumns = false;
            this.PreparingCellForEdit += new EventHandler<DataGridPreparingCellForEditEventArgs>(PleasantDataGrid_PreparingCellForEdit);
            this.PreviewKeyDown += new KeyEventHandler(PleasantDataGrid_PreviewKeyDown);
            this.BeginningEdit += new EventHandler<DataGridBeginningEditEventArgs>(PleasantDataGrid_BeginningEdit);
            this.CellEditEnding += new EventHandler<DataGridCellEditEndingEventArgs>(PleasantDataGrid_CellEditEnding);
        }

        void PleasantDataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            this._isEditingCell = true;
        }
        void PleasantDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            this._isEditingCell = false;
        }

        void PleasantDataGrid_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // Built-in column types handle their own focus. For other columns this gives focus to
            // each focusable direct child of the editing element in turn, so the last one ends up
            // focused. Deeper descendants are not searched.
            if (!(CurrentColumn is DataGridTextColumn)
                && !(CurrentColumn is DataGridComboBoxColumn)
                && !(CurrentColumn is DataGridCheckBoxColumn)
                && !(CurrentColumn is DataGridHyperlinkColumn))
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e.EditingElement); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(e.EditingElement, i);
                    if (child is IInputElement)
                    {
                        IInputElement element = child as IInputElement;
                        if (element.Focusable)
                        {
                            Keyboard.Focus(element);
                        }
                    }
                }
            }
        }

        void PleasantDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Only Shift+Tab is handled here; plain Tab falls through to the grid's default
                // navigation.
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    // Read before CurrentColumn changes, because moving the current cell can raise
                    // CellEditEnding and clear the flag.
                    bool edit = this._isEditingCell;
                    // At the first column, or with no current column (IndexOf gives -1), i is
                    // negative and Math.Max keeps the result at column 0.
                    int i = Columns.IndexOf(CurrentColumn) - 1;
                    CurrentColumn = Columns[Math.Max(i, 0)];
                    if (edit)
                    {
                        BeginEdit(new RoutedEventArgs());
                    }
                    // Marking the key as handled stops the default Shift+Tab navigation from
                    // moving focus a second time.
                    e.Handled = true;
                }
            }
        }

        private void PropagateDataContext()
        {
            // On the first call, the column's own ItemsSource binding is moved onto a Bindicator
            // that carries the grid's DataContext, and the column is rebound to that proxy's
            // BindableValue. Later calls find the Bindicator as the binding source and only update
            // its DataContext. Columns with no ItemsSource binding are left alone.
            foreach (var col in this.Columns.OfType<DataGridComboBoxColumn>())
            {
                Binding binding = BindingOperations.GetBinding(col, DataGridComboBoxColumn.ItemsSourceProperty);
                if (binding != null && binding.Source is Bindicator)
                {
                    ((Bindicator)binding.Source).DataContext = this.DataContext;
                }
                else if (binding != null)
                {
                    Bindicator indicator = new Bindicator();
                    indicator.DataContext = this.DataContext;
                    indicator.SetBinding(Bindicator.BindableValueProperty, binding);
                    Binding propagated = new Binding("BindableValue")
                    {
                        Source=indicator
                    };
                    BindingOperations.SetBinding(col, DataGridComboBoxColumn.ItemsSourceProperty, propagated);
                }
            }
        }

        /// <summary>
        /// A FrameworkElement used only to hold a DataContext, so a combo box column binding can
        /// resolve against it outside the visual tree; it is never added to the tree.
        /// </summary>
        protected class Bindicator : FrameworkElement
        {
            public static readonly DependencyProperty BindableValueProperty =
                DependencyProperty.Register("BindableValue", typeof(object), typeof(Bindicator));
            public object BindableValue
            {
                get { return GetValue(BindableValueProperty); }
                set { SetValue(BindableValueProperty, value); }
            }
        }
        /// <summary>
        /// Override to see if we need to write the buttons in.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // The column is inserted at index 0, so it appears before every other column.
            if (CanUserSortRows)
            {
                AddSortColumn();
            }

            PropagateDataContext();
        }

        private void AddSortColumn()
        {
            // The cell template is built in code as a horizontal StackPanel holding a "^" and a
            // "v" button. Each button's DataContext is the row item, which the click handlers
            // read.
            DataGridTemplateColumn col = new DataGridTemplateColumn();
            DataTemplate template = new DataTemplate();

            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            template.VisualTree = panel;

            FrameworkElementFactory upButton = new FrameworkElementFactory(typeof(Button));
            FrameworkElementFactory downButton = new FrameworkElementFactory(typeof(Button));
            upButton.SetValue(Button.ContentProperty, "^");
            downButton.SetValue(Button.ContentProperty, "v");
            upButton.AddHandler(Button.ClickEvent, new RoutedEventHandler(UpButton_Click));
            downButton.AddHandler(Button.ClickEvent, new RoutedEventHandler(DownButton_Click));

            panel.AppendChild(upButton);
            panel.AppendChild(downButton);

            col.CellTemplate = template;
            this.Columns.Insert(0, col);
        }

        void UpButton_Click(object sender, RoutedEventArgs e)
        {
            // The item's position comes from the grid's Items view, but the move is done on this
            // class's ItemsSource through dynamic Remove and Insert, so the source must expose
            // those members at runtime.
            object item = ((Button)sender).DataContext;
            int index = this.Items.IndexOf(item);
            if (index < 0)
            {
                return;
            }

            dynamic sources = ItemsSource;
            sources.Remove(item);
            // Moving the first item up gives Max(-1, 0) = 0, so it stays in place.
            sources.Insert(Math.Max(index-1,0), item);
            // Reselecting the moved item keeps it highlighted at its new position.
            SelectedItem = item;
        }
        void DownButton_Click(object sender, RoutedEventArgs e)
        {
            object item = ((Button)sender).DataContext;
            int index = this.Items.IndexOf(item);
            if (index < 0)
            {
                return;
            }

            dynamic sources = ItemsSource;
            sources.Remove(item);
            // Count is read after Remove. With 3 items, moving index 2 gives Min(3, 2) = 2, so the
            // last item goes back to the end.
            sources.Insert(Math.Min(index+1,sources.Count), item);
            SelectedItem = item;
        }
        public bool CanUserSortRows
        {
            get { return (bool)GetValue(CanUserSortRowsProperty); }
            set { SetValue(CanUserSortRowsProperty, value); }
        }

        private void RebuildContextMenu()
        {
            // Clearing first means turning the option off removes the menu, and turning it on
            // builds a new menu with the single export item; any other context menu set on the
            // grid is replaced.
            ContextMenu = null;
            if (AllowExportToCsv)
            {
                if (ContextMenu == null)
                {
                    ContextMenu = new ContextMenu();
                }
                MenuItem exportToCsvItem = new MenuItem();

                exportToCsvItem.Header = "Export to Comma Separated Value (CSV) File";
                exportToCsvItem.Click += new RoutedEventHandler(ExportToCsvMenuItem_Click);
                ContextMenu.Items.Add(exportToCsvItem);
            }
        }
        public bool AllowExportToCsv
        {
            get { return (bool)GetValue(AllowExportToCsvProperty); }
            set { SetValue(AllowExportToCsvProperty, value); }
        }

        public void ExportToCsv(String fileName)
        {
            using (CsvWriter writer = new CsvWriter(fileName))
            {
                // Evaluators are kept in the same order as the header cells written, so each row's
                // values line up with the headers.
                IList<Wpf.Core.BindingEvaluator> evaluators = new List<Wpf.Core.BindingEvaluator>();

                foreach (DataGridColumn column in Columns)
                {
                    // ClipboardContentBinding is preferred over the bound column's Binding.
                    // Columns with neither, such as the reorder column, are skipped in both the
                    // header and the rows.
                    BindingBase binding = column.ClipboardContentBinding;
                    if (binding == null && column is DataGridBoundColumn)
                    {
                        binding = (column as DataGridBoundColumn).Binding;
                    }
                    if (binding != null)
                    {
                        evaluators.Add(new Wpf.Core.BindingEvaluator(binding));
                        // A null header becomes an empty string through Convert.ToString.
                        writer.WriteCell(Convert.ToString(column.Header));
                    }
                }
                writer.EndRow();
                // Rows are written in the order of the Items view, one cell per evaluator.
                foreach (object item in Items.Cast<object>())
                {
                    foreach (var evaluator in evaluators)
                    {
                        writer.WriteCell(evaluator.Evaluate(item));
                    }
                    writer.EndRow();
                }
            }

        }

        private void ExportToCsvMenuItem_Click(Object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = ".csv";
            saveFileDialog.Filter = "CSV files (.csv)|*.csv";
            // ShowDialog returns a nullable bool; only an explicit true exports, and cancel does
            // nothing.
            bool? result = saveFileDialog.ShowDialog();
            if (result == true)
            {
                ExportToCsv(saveFileDialog.FileName);
            }
        }
        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        private static void ItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PleasantDataGrid)d).UpdateBaseItemsSource();
        }
        private void UpdateBaseItemsSource()
        {
            // Four cases: null clears the base source; a notifying IList<T> may be wrapped or
            // unwrapped; a notifying IEnumerable<T> with no list interface is adapted; anything
            // else is passed through unchanged.
            if (ItemsSource == null)
            {
                base.ItemsSource = null;
            }
            else
            {
                Type dataType = ItemsSource.GetType();
                if (dataType.GetInterface("IList`1") != null && dataType.GetInterface("INotifyCollectionChanged") != null)
                {
                    // For example, a collection implementing IList<Customer> gives Customer.
                    Type elementType = dataType.GetInterface("IList`1").GetGenericArguments()[0];

                    // When the element type is registered with the factory, the list is wrapped in
                    // an editable view that can create new items.
                    if (SelviTia.Support.EntityFactory.IsTypeRegistered(elementType))
                    {
                        var generic = typeof(PleasantEditableCollectionView<>).MakeGenericType(new[] { elementType });
                        var miCreate = typeof(SelviTia.Support.EntityFactory)
                            .GetMethod("Create", Type.EmptyTypes)
                            .MakeGenericMethod(new[] { elementType });

                        // A parameterless lambda around a call to Create<T>() compiles to a
                        // Func<T>; Activator then picks the wrapper constructor that takes the
                        // source list and this delegate.
                        Delegate factory = System.Linq.Expressions.Expression.Lambda(
                            System.Linq.Expressions.Expression.Call(miCreate)
                        ).Compile();

                        base.ItemsSource = (System.Collections.IEnumerable)Activator.CreateInstance(
                            generic, ItemsSource, factory);
                    }
                    else if (dataType.IsGenericType && dataType.GetGenericTypeDefinition() == typeof(PleasantCollectionView<>))
                    {
                        // This check is reached only for types that passed the IList<T> and
                        // INotifyCollectionChanged test; the base grid gets the wrapper's View
                        // instead of the wrapper itself.
                        base.ItemsSource = ((dynamic)this.ItemsSource).View;
                    }
                    else
                    {
                        base.ItemsSource = this.ItemsSource;
                    }
                }
                else if (dataType.GetInterface("IEnumerable`1") != null && dataType.GetInterface("INotifyCollectionChanged") != null
                          && dataType.GetInterface("IList`1") == null && dataType.GetInterface("IList") == null)
                {
                    // The element type comes from IEnumerable<T>, and the adapter gives the grid
                    // list access to a collection that has none.
                    Type[] genericArguments = dataType.GetInterface("IEnumerable`1").GetGenericArguments();

                    Type genericType = typeof(IListForIEnumerable<>).MakeGenericType(genericArguments);
                    base.ItemsSource = (System.Collections.IEnumerable)Activator.CreateInstance(genericType, ItemsSource);
                }
                else
                {
                    base.ItemsSource =ItemsSource;
                }
            }

            // Forces the grid to regenerate its rows from the newly assigned source.
            Items.Refresh();
        }

        public delegate void ItemDoubleClickDelegate(Object item);
        /// <summary>
        /// Private backing delegate; the public event below forwards add and remove to it.
        /// </summary>
        event ItemDoubleClickDelegate itemDoubleClick;
        public event ItemDoubleClickDelegate ItemDoubleClick
        {
            add { itemDoubleClick += value; }
            remove { itemDoubleClick -= value; }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // ContainerFromElement walks up from the clicked element to its row. Double-clicks on
            // headers or empty space give null and raise nothing.
            DataGridRow row = ItemsControl.ContainerFromElement(this, e.OriginalSource as DependencyObject) as DataGridRow;
            if (row != null && row.Item != null && itemDoubleClick != null)
            {
                itemDoubleClick(row.Item);
            }

        }

    }
}
