/*
 * A check-box list where Items holds records and SelectedItems holds snapshots of them. A record's
 * box is ticked when a snapshot in SelectedItems has a RecordSource that is the very same object,
 * compared by reference. Ticking a box adds the record's GetSnapshot result, and unticking removes
 * the matching snapshot. Changes made to SelectedItems elsewhere come back through
 * CheckBoxListBox_CollectionChanged, which ticks or unticks boxes. The resulting IsChecked changes
 * re-enter the PropertyChanged handler, where the SnapshotExists checks stop a second add or
 * remove. GetSnapshot and RecordSource are found by name through reflection at run time.
 */
using System;
using System.Collections.Specialized;

namespace Pleasant.Wpf.Components
{
    public class SnapshotCheckBoxListBox : CheckBoxListBox
    {
        protected override void UpdateListBox()
        {
            // Without both collections there is nothing to show or match, so the list is cleared.
            if (Items == null || SelectedItems == null)
            {
                listBox.ItemsSource = null;
                return;
            }

            // Each record starts ticked if a snapshot for it is already in SelectedItems.
            listBox.ItemsSource = new CheckBoxList<object>(Items, SnapshotExists);

            // Handlers are attached to the items just created, so after a rebuild they only go on
            // the new items.
            foreach (CheckBoxItem<object> checkBoxItem in (CheckBoxList<object>)listBox.ItemsSource)
            {
                checkBoxItem.PropertyChanged += snapshotCheckBoxItem_PropertyChanged;
            }
        }

        void snapshotCheckBoxItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes are ignored.
            if (e.PropertyName == "IsChecked")
            {
                var checkBoxItem = (CheckBoxItem<object>)sender;

                if (checkBoxItem.IsChecked)
                {
                    // When the tick came from a snapshot being added to SelectedItems, a snapshot
                    // already exists, so this skips a duplicate.
                    if (!SnapshotExists(checkBoxItem.Item))
                        SelectedItems.Add(GetSnapshot(checkBoxItem.Item));
                }
                else
                    if (SnapshotExists(checkBoxItem.Item))
                        SelectedItems.Remove(GetExistingSnapshot(checkBoxItem.Item));
            }
        }

        protected override void CheckBoxListBox_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Null until UpdateListBox has built a list, and then changes are ignored.
            var itemCollection = (CheckBoxList<object>)listBox.ItemsSource;

            if (itemCollection == null)
                return;

            if(e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object addedItem in e.NewItems)
                {
                    foreach (CheckBoxItem<object> checkBoxItem in itemCollection)
                    {
                        // The == on object compares references, so the snapshot's RecordSource
                        // must be the same instance that is in Items.
                        if (checkBoxItem.Item == GetRecordSource(addedItem))
                            checkBoxItem.IsChecked = true;
                    }
                }
            }
            else
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (object removedItem in e.OldItems)
                    {
                        foreach (CheckBoxItem<object> checkBoxItem in itemCollection)
                        {
                            if (checkBoxItem.Item == GetRecordSource(removedItem))
                                checkBoxItem.IsChecked = false;
                        }
                    }
                }
            else
                if (e.Action == NotifyCollectionChangedAction.Replace)
                {
                    // On Replace the new snapshots are ticked before the old ones are unticked. A
                    // record still held by a snapshot in SelectedItems stays ticked.
                    foreach (object newItem in e.NewItems)
                    {
                        // Each changed item is matched against every box, so the work grows with
                        // changed items times records.
                        foreach (CheckBoxItem<object> checkBoxItem in itemCollection)
                        {
                            if (checkBoxItem.Item == GetRecordSource(newItem))
                                checkBoxItem.IsChecked = true;
                        }
                    }

                    foreach (object oldItem in e.OldItems)
                    {
                        foreach (CheckBoxItem<object> checkBoxItem in itemCollection)
                        {
                            // For example, when snapshot A1 is replaced by A2 of the same record
                            // A, A is ticked by the first loop; here SnapshotExists(A) finds A2,
                            // so A stays ticked.
                            if (checkBoxItem.Item == GetRecordSource(oldItem) && !SnapshotExists(checkBoxItem.Item))
                                checkBoxItem.IsChecked = false;
                        }
                    }
                }
            else
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    // A reset gives no item list, so the whole list is rebuilt from the current
                    // collections.
                    UpdateListBox();
                }
        }

        /// <summary>
        /// A linear scan of SelectedItems, calling the reflection lookup once for each snapshot.
        /// </summary>
        private bool SnapshotExists (object originalRecord)
        {
            foreach (object snapshot in SelectedItems)
            {
                if (originalRecord == GetRecordSource(snapshot))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first match, or null if there is none; it is called only after
        /// SnapshotExists has returned true.
        /// </summary>
        private object GetExistingSnapshot(object originalRecord)
        {
            foreach (object snapshot in SelectedItems)
            {
                if (originalRecord == GetRecordSource(snapshot))
                    return snapshot;
            }

            return null;
        }

        private static object GetSnapshot(object record)
        {
            // Looks up a public method by name only; the Invoke below passes no arguments, so the
            // method must take no parameters.
            var methodInfo = record.GetType().GetMethod("GetSnapshot");

            // A missing method throws an error naming the record's type.
            if (methodInfo == null)
                throw new Exception("Could not find method with name 'GetSnapshot' in type '" + record.GetType().Name + "'");

            return methodInfo.Invoke(record, null);
        }

        private static object GetRecordSource(object snapshot)
        {
            // The second argument requires the property's type to equal the snapshot's own runtime
            // type.
            var propertyInfo = snapshot.GetType().GetProperty("RecordSource", snapshot.GetType());

            if (propertyInfo == null)
                throw new Exception("Could not find property with name 'RecordSource' in type '" + snapshot.GetType().Name + "'");

            // The null index argument reads the property as a plain, non-indexed property.
            return propertyInfo.GetValue(snapshot, null);
        }
    }
}
