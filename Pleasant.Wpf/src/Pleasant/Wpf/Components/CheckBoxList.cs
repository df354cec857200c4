/*
 * Pairs each item with a checked flag that raises PropertyChanged, so check boxes bound to it stay
 * in sync. The list is built from an untyped sequence, and each element is cast to T in the
 * foreach. IsChecked searches the list and returns the flag of the first entry whose item is equal
 * to the argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Pleasant.Wpf.Components
{
    public class CheckBoxItem<T> : INotifyPropertyChanged
    {
        private Boolean _IsChecked;

        public CheckBoxItem(T item, Boolean isChecked)
        {
            Item = item;
            IsChecked = isChecked;
        }

        public T Item { get; protected set; }
        public Boolean IsChecked
        {
            get { return _IsChecked; }
            // The change notice is raised on every set, even when the value has not changed.
            set { _IsChecked = value; NotifyPropertyChanged("IsChecked"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class CheckBoxList<T> : List<CheckBoxItem<T>>
    {
        public CheckBoxList(IEnumerable items, Func<T,bool> isChecked)
        {
            // An element that is not a T makes the foreach cast throw.
            foreach (T item in items)
                base.Add(new CheckBoxItem<T>(item, isChecked(item)));
        }

        public CheckBoxList(IEnumerable items)
        {
            foreach (T item in items)
                base.Add(new CheckBoxItem<T>(item, false));
        }

        public bool IsChecked(T item)
        {
            foreach (CheckBoxItem<T> checkBoxItem in this)
            {
                if (checkBoxItem.Item.Equals(item))
                {
                    return checkBoxItem.IsChecked;
                }                    
            }

            // An item that is not in the list is an error, not an unchecked result.
            throw new Exception("Item not found in CheckBoxList for IsChecked call.");
        }
    }
    
}
