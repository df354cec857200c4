using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace SelviTia.Support.Wpf
{
    /// <summary>
    /// The public face of a generated relation collection. The inner list can be swapped (NHibernate
    /// puts its persistent collection there) without losing subscribers; edits made through this
    /// wrapper raise ItemAdded and ItemRemoved, which the entity uses to set the other side.
    /// Like an ObservableCollection it tells of Count and the indexer changing (editable views
    /// of a grid ask for both notifications).
    /// </summary>
    public class AutomaticObservableCollection<T> : IObservableList<T>, IObservableCollection<T>, INotifyPropertyChanged
    {
        IObservableList<T> _list;

        public event Action<T> ItemAdded;
        public event Action<T> ItemRemoved;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public AutomaticObservableCollection(IObservableList<T> list)
        {
            List = list;
        }

        public IObservableList<T> List
        {
            get { return _list; }
            set
            {
                // NHibernate wraps the list in its persistent collection when the record is saved:
                // the same items, which is no change to tell of.
                var sameItems = _list != null && Loaded(_list) && Loaded(value) && _list.SequenceEqual(value);
                if (_list != null)
                    _list.CollectionChanged -= InnerCollectionChanged;
                _list = value;
                _list.CollectionChanged += InnerCollectionChanged;
                if (!sameItems)
                    InnerCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        static bool Loaded(IObservableList<T> list)
        {
            var persistent = list as NHibernate.Collection.IPersistentCollection;
            return persistent == null || persistent.WasInitialized;
        }

        void InnerCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var handler = CollectionChanged;
            if (handler != null)
                handler(this, e);
            var propertyHandler = PropertyChanged;
            if (propertyHandler != null)
            {
                propertyHandler(this, new PropertyChangedEventArgs("Count"));
                propertyHandler(this, new PropertyChangedEventArgs("Item[]"));
            }
        }

        void OnAdded(T item)
        {
            var handler = ItemAdded;
            if (handler != null)
                handler(item);
        }

        void OnRemoved(T item)
        {
            var handler = ItemRemoved;
            if (handler != null)
                handler(item);
        }

        public T this[int index]
        {
            get { return _list[index]; }
            set
            {
                var old = _list[index];
                _list[index] = value;
                OnRemoved(old);
                OnAdded(value);
            }
        }

        public int Count { get { return _list.Count; } }
        public bool IsReadOnly { get { return _list.IsReadOnly; } }

        public void Add(T item)
        {
            _list.Add(item);
            OnAdded(item);
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                Add(item);
        }

        public void Insert(int index, T item)
        {
            _list.Insert(index, item);
            OnAdded(item);
        }

        public bool Remove(T item)
        {
            if (!_list.Remove(item))
                return false;
            OnRemoved(item);
            return true;
        }

        public void RemoveAt(int index)
        {
            var item = _list[index];
            _list.RemoveAt(index);
            OnRemoved(item);
        }

        public void Clear()
        {
            var items = _list.ToList();
            _list.Clear();
            foreach (var item in items)
                OnRemoved(item);
        }

        public bool Contains(T item) { return _list.Contains(item); }
        public int IndexOf(T item) { return _list.IndexOf(item); }
        public void CopyTo(T[] array, int arrayIndex) { _list.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
