/*
 * Presents a list through an editable view as a bindable IList<T>. Reads such as enumeration,
 * indexing, Count, Contains and IndexOf go to View.ReadOnlyView. Add, Clear, Remove, Insert,
 * RemoveAt and the indexer setter change View.InternalList, and they map view positions to list
 * positions by looking items up. Filters and sorts are added as lambda descriptions to collections
 * owned by View. CollectionChanged events from the read-only view are re-raised with this object
 * as sender, and of its property changes only Count is passed on.
 */
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System;
using System.Linq.Expressions;
using Pleasant.Extensions;
using System.Linq;
using System.Collections.ObjectModel;

namespace Pleasant.Wpf.Collections
{
    public class PleasantCollectionView<T>
    : IList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public PleasantCollectionView()
        {
            View = new PleasantEditableCollectionView<T>();
            InitializeEvents();
        }

        public PleasantCollectionView(IList<T> list)
        {
            View = new PleasantEditableCollectionView<T>(list);
            InitializeEvents();
        }

        /// <summary>
        /// Chains to the list constructor first, so View exists before CreateNewItem is assigned.
        /// </summary>
        public PleasantCollectionView(IList<T> list, Func<T> createNewItem)
            : this(list)
        {
            View.CreateNewItem = createNewItem;
        }

        public PleasantCollectionView(Func<T> createNewItem)
            : this()
        {
            View.CreateNewItem = createNewItem;
        }

        public PleasantCollectionView(IList<T> list, Expression<Func<T, bool>> acceptExpression)
            : this(list)
        {
            AddFilter(acceptExpression);
        }

        public PleasantCollectionView(IList<T> list, Expression<Func<T, bool>> acceptExpression, Func<T> createNewItem)
            : this(list, acceptExpression)
        {
            View.CreateNewItem = createNewItem;
        }

        /// <summary>
        /// Casts ReadOnlyView to both notification interfaces, so it throws InvalidCastException if
        /// either is missing; every constructor path runs this.
        /// </summary>
        private void InitializeEvents()
        {
            ((INotifyCollectionChanged)View.ReadOnlyView).CollectionChanged += ReadOnlyView_CollectionChanged;
            ((INotifyPropertyChanged)View.ReadOnlyView).PropertyChanged += ReadOnlyView_PropertyChanged;
        }

        public PleasantEditableCollectionView<T> View { get; protected set; }

        public IList<T> InternalList
        {
            get { return View.InternalList; }
            set { View.InternalList = value; }
        }

        public ObservableCollection<LambdaFilterDescription<T>> FilterDescriptions
        {
            get { return View.FilterDescriptions; }
        }

        public PleasantSortDescriptionCollection<T> SortDescriptions
        {
            get
            {
                return View.SortDescriptions;
            }
            // Replaces the contents of View's existing collection with the items of value instead
            // of putting a new collection object in its place.
            set
            {
                View.SortDescriptions.Clear();
                View.SortDescriptions.AddRange(value);
            }
        }

        void ReadOnlyView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Count")
            {
                NotifyPropertyChanged("Count");
            }
        }

        /// <summary>
        /// Forwards the original event arguments unchanged, so any indices in them refer to
        /// positions in the read-only view.
        /// </summary>
        void ReadOnlyView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, e);
            }
        }

        public void AddFilter(Expression<Func<T, bool>> acceptExpression)
        {
            FilterDescriptions.Add(new LambdaFilterDescription<T>(acceptExpression));
        }

        public void AddSortProperty(Expression<Func<T, object>> sortProperty, ListSortDirection direction, bool nullFirst)
        {
            SortDescriptions.Add(new LambdaSortDescription<T>(sortProperty, direction, nullFirst));
        }

        public void AddSortProperty(Expression<Func<T, object>> sortProperty, ListSortDirection direction)
        {
            SortDescriptions.Add(new LambdaSortDescription<T>(sortProperty, direction));
        }

        public void AddSortProperty(Expression<Func<T, object>> sortProperty, bool nullFirst)
        {
            SortDescriptions.Add(new LambdaSortDescription<T>(sortProperty, nullFirst));
        }

        public void AddSortProperty(Expression<Func<T, object>> sortProperty)
        {
            SortDescriptions.Add(new LambdaSortDescription<T>(sortProperty));
        }

        public IDisposable DeferRefresh()
        {
            return View.DeferRefresh();
        }

        #region IList<T> members and events

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IEnumerator<T> GetEnumerator()
        {
            return View.ReadOnlyView.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Appends to the underlying list regardless of the filters.
        /// </summary>
        public void Add(T item)
        {
            View.InternalList.Add(item);
        }

        public void Clear()
        {
            View.InternalList.Clear();
        }

        /// <summary>
        /// Searches only the read-only view, so an item held in InternalList but absent from the
        /// view gives false, while Remove works on InternalList and can still remove it.
        /// </summary>
        public bool Contains(T item)
        {
            return View.ReadOnlyView.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            View.ReadOnlyView.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            return View.InternalList.Remove(item);
        }

        /// <summary>
        /// Counts with LINQ Count() over the read-only view on every access.
        /// </summary>
        public int Count
        {
            get
            {
                return View.ReadOnlyView.Count();
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return View.InternalList.IsReadOnly;
            }
        }

        public int IndexOf(T item)
        {
            return View.ReadOnlyView.IndexOf(item);
        }

        /// <summary>
        /// Inserts just after the underlying position of the view item before index. Example: view
        /// [b, d] over internal [a, b, c, d]; Insert(1, x) finds b at 1, so x goes to internal
        /// index 2, giving [a, b, x, c, d].
        /// </summary>
        public void Insert(int index, T item)
        {
            int i;
            if (index == 0)
                i = 0;
            else
                i = View.InternalList.IndexOf(this[index - 1]) + 1;

            View.InternalList.Insert(i, item);
        }

        /// <summary>
        /// Removes by value, so with duplicates the first equal item in InternalList is removed,
        /// which need not be the one shown at index.
        /// </summary>
        public void RemoveAt(int index)
        {
            View.InternalList.Remove(this[index]);
        }

        public T this[int index]
        {
            get
            {
                return View.ReadOnlyView[index];
            }
            // Maps the view index to InternalList through IndexOf on the current item; example:
            // for view [b, d] over [a, b, c, d], setting index 0 replaces internal index 1. With
            // duplicates the first equal item is replaced.
            set
            {
                View.InternalList[View.InternalList.IndexOf(this[index])] = value;
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
