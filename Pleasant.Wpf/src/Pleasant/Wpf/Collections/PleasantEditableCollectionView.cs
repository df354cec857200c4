/*
 * Presents a filtered, sorted live view of a change-notifying source list to WPF through
 * ICollectionView and IEditableCollectionView, with an optional new-item placeholder, currency
 * tracking and add and edit transactions. Source changes arrive in InternalList_CollectionChanged
 * and are applied item by item to the protected View collection. View_CollectionChanged then
 * re-raises View's own events, shifted by one when the placeholder is at the beginning. Filters
 * and sorts are lambda expressions; watcher collections built over the source send Replace events
 * that pass the affected item through RefreshItem to be re-filtered and re-placed. While an add,
 * an edit or a DeferRefresh scope is open, Refresh and RefreshItem calls are queued as
 * DeferredAction objects and replayed in order once all three have ended.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Reflection;
using Pleasant.Watchers;
using Pleasant.Extensions;
using Pleasant.Reflection;
using System.Collections;
using System.Globalization;

namespace Pleasant.Wpf.Collections
{
    /// <summary>
    /// Outer positions used by currency, RemoveAt and raised events count the placeholder: with
    /// AtBeginning it sits at 0 and View[i] appears at i + 1, with AtEnd it sits at View.Count, and
    /// with None outer and View indexes match.
    /// </summary>
    public class PleasantEditableCollectionView<T>
        : 
            System.ComponentModel.ICollectionView,
            System.Collections.IEnumerable,
            System.Collections.Specialized.INotifyCollectionChanged,
            System.ComponentModel.IEditableCollectionView
    {
        #region Construction

        /// <summary>
        /// Leaves InternalList null, so Refresh only clears the view and no watchers are built
        /// until a list is assigned; CurrentPosition starts at 0 and the placeholder position at
        /// None.
        /// </summary>
        public PleasantEditableCollectionView()
        {
            _SortWatchers = new List<IEnumerable<Tuple<T, Object>>>();
            // View must exist before ReadOnlyView wraps it; its setter subscribes
            // View_CollectionChanged and raises a Reset.
            View = new ObservableCollection<T>();
            ReadOnlyView = new ReadOnlyObservableCollection<T>(View);
            // Any add, remove or clear of filter descriptions rebuilds the view and its filter
            // watcher.
            FilterDescriptions = new ObservableCollection<LambdaFilterDescription<T>>();
            FilterDescriptions.CollectionChanged += FilterDescriptions_CollectionChanged;
            // Any change to the sort descriptions resorts the view and rebuilds the sort watchers.
            SortDescriptions = new PleasantSortDescriptionCollection<T>();
            SortDescriptions.CollectionChanged += SortDescriptions_CollectionChanged;

            // Backs the explicit ICollectionView.SortDescriptions; edits WPF makes through it are
            // translated into lambda sorts by ICollectionViewSortDescriptions_CollectionChanged.
            _ICollectionViewSortDescriptions = new System.ComponentModel.SortDescriptionCollection();
            ((INotifyCollectionChanged)_ICollectionViewSortDescriptions).CollectionChanged += ICollectionViewSortDescriptions_CollectionChanged;
            Culture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// A non-null _ForceCanAddNew makes CanAddNew return this value regardless of the factory,
        /// the type of T or the list.
        /// </summary>
        public PleasantEditableCollectionView(Boolean forceCanAddNew)
            : this()
        {
            _ForceCanAddNew = forceCanAddNew;
        }

        public PleasantEditableCollectionView(IList<T> list)
            : this()
        {
            // The is checks also reject null, so a list is required here; ObservableCollection<T>
            // satisfies both interfaces.
            if (!(list is INotifyCollectionChanged)) throw new ArgumentException("list must implement INotifyCollectionChanged", "list");
            if (!(list is INotifyPropertyChanged)) throw new ArgumentException("list must implement INotifyPropertyChanged", "list");
            // Assigning through the property, not the field, runs the initial Refresh, builds the
            // watchers and subscribes to source changes.
            InternalList = list;
        }

        public PleasantEditableCollectionView(IList<T> list, Func<T> createNewItem)
            : this(list)
        {
            // AddNew uses this factory instead of the parameterless constructor of T.
            CreateNewItem = createNewItem;
        }

        public PleasantEditableCollectionView(IList<T> list, Func<T> createNewItem, Boolean forceCanAddNew)
            : this(list, createNewItem)
        {
            _ForceCanAddNew = forceCanAddNew;
        }
        #endregion

        #region Source and View collections

        /// <summary>
        /// When null, AddNew falls back to Activator.CreateInstance&lt;T&gt;, and CanAddNew then
        /// depends on T being a value type or having a public parameterless constructor.
        /// </summary>
        public Func<T> CreateNewItem { get; set; }

        IList<T> _InternalList;
        public IList<T> InternalList
        {
            get { return _InternalList; }
            set
            {
                // Assigning null throws here too, since null fails both is checks.
                if (!(value is INotifyCollectionChanged)) throw new ArgumentException("value must implement INotifyCollectionChanged", "value");
                if (!(value is INotifyPropertyChanged)) throw new ArgumentException("value must implement INotifyPropertyChanged", "value");
                
                // Unsubscribing the old list stops its later changes from reaching this view.
                if (_InternalList != null)
                {
                    ((INotifyCollectionChanged)_InternalList).CollectionChanged -= InternalList_CollectionChanged;
                }
                _InternalList = value;
                // Refresh rebuilds View from the new list, or is queued if an add, edit or
                // deferral is open; the watchers are then rebuilt over the new list before its
                // change events are subscribed.
                Refresh();
                RefreshFilterWatchers();
                RefreshSortWatchers();
                ((INotifyCollectionChanged)_InternalList).CollectionChanged += InternalList_CollectionChanged;
            }
        }

        /// <summary>
        /// Translates each source change into a matching change on View, filtering and sorting item
        /// by item; only Reset triggers a full Refresh.
        /// </summary>
        void InternalList_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // position starts at the source index and advances once per new item, so a
                    // multi-item add keeps its items in source order when nothing is sorted.
                    var position = e.NewStartingIndex;
                    foreach (T item in e.NewItems)
                    {
                        // During AddNew the item is put at the beginning of View when the
                        // placeholder is AtBeginning, otherwise at the end, without checking
                        // filters or sort order; the queued RefreshItem filters and places it once
                        // the add is committed or cancelled.
                        if (IsAddingNew)
                        {
                            if (NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning)
                            {
                                View.Insert(0, item);
                            }
                            else
                            {
                                View.Add(item);
                            }
                            _DeferredActions.Enqueue(new DeferredAction(RefreshItem, item));
                        }
                        else if (IsAccepted(item))
                        {
                            // With sort descriptions active, AddToSorted places the item by the
                            // SortDescriptions comparison and the source index is ignored.
                            if (SortDescriptions.Count > 0)
                            {
                                View.AddToSorted(item, SortDescriptions);
                            }
                            else if (position <= View.Count)
                            {
                                View.Insert(position, item);
                            }
                            else
                            {
                                View.Add(item);
                            }
                        }
                        // Advances for every new item, including rejected ones, so later items
                        // keep their source offsets.
                        position++;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removal is by item, not index, so items that were filtered out are simply
                    // not found; View.Remove removes the first equal occurrence.
                    foreach (T item in e.OldItems)
                    {
                        View.Remove(item);
                    }
                    break;
                // A replace is handled as removal of the old items, then a filtered, sorted insert
                // of the new ones; without sorting the new item goes to the end of View, not into
                // the old item's slot.
                case NotifyCollectionChangedAction.Replace:
                    foreach (T item in e.OldItems)
                    {
                        View.Remove(item);
                    }
                    foreach (T item in e.NewItems)
                    {
                        if (IsAccepted(item))
                        {
                            if (SortDescriptions.Count > 0)
                            {
                                View.AddToSorted(item, SortDescriptions);
                            }
                            else
                            {
                                View.Add(item);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Watchers are rebuilt before Refresh so they cover the reset contents.
                    RefreshFilterWatchers();
                    RefreshSortWatchers();
                    Refresh();
                    break;
                // Moves in the source leave View untouched.
                case NotifyCollectionChangedAction.Move:
                default:
                    break;
            }
        }

        /// <summary>
        /// Swapping the collection moves the View_CollectionChanged subscription to the new one and
        /// raises a Reset to outer listeners.
        /// </summary>
        protected ObservableCollection<T> View
        {
            get { return _View; }
            set
            {
                if (_View != null)
                {
                    _View.CollectionChanged -= View_CollectionChanged;
                }
                _View = value;
                _View.CollectionChanged += View_CollectionChanged;
                NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected ObservableCollection<T> _View;

        /// <summary>
        /// Re-raises View changes as this view's CollectionChanged in outer coordinates and keeps
        /// CurrentPosition on the same item when items are inserted or removed before it.
        /// </summary>
        void View_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (NewItemPlaceholderPosition == System.ComponentModel.NewItemPlaceholderPosition.AtBeginning)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Example: CurrentPosition 3 points at View[2]; an item inserted at View
                        // index 2 has outer index 3, so 3 <= 3 and current moves to 4, still the
                        // same item.
                        if (e.NewStartingIndex + 1 <= CurrentPosition)
                        {
                            MoveCurrentToPosition(CurrentPosition + e.NewItems.Count);
                        }
                        NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, e.NewStartingIndex + 1));
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // Current moves back by the number of removed items that lay before it; if
                        // MoveCurrentToPosition reports no item at the result, current goes to the
                        // last item.
                        if (e.OldStartingIndex + 1 <= CurrentPosition 
                            && !MoveCurrentToPosition(CurrentPosition - Math.Min(e.OldItems.Count, CurrentPosition - e.OldStartingIndex + 1)))
                        {
                            MoveCurrentToLast();
                        }
                        NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(e.Action, e.OldItems, e.OldStartingIndex + 1));
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(e.Action, e.NewItems, e.OldItems, e.NewStartingIndex + 1));
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // A reset keeps no item identity, so current goes before the first item.
                        MoveCurrentToPosition(-1);
                        NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(e.Action));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Example: current 2, one item added at index 1 gives 1 <= 2, so current
                        // becomes 3; an insert exactly at the current index also shifts current,
                        // because the old current item is pushed to the next slot.
                        if (e.NewStartingIndex <= CurrentPosition)
                        {
                            MoveCurrentToPosition(CurrentPosition + e.NewItems.Count);
                        }
                        NotifyCollectionChanged(e);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // Example: current 5, three items removed from index 2: Math.Min(3, 5 - 2)
                        // = 3, so current becomes 2, the item that was at 5. With current 3 inside
                        // the removed range, Math.Min(3, 1) = 1 gives 2.
                        if (e.OldStartingIndex <= CurrentPosition
                            && !MoveCurrentToPosition(CurrentPosition - Math.Min(e.OldItems.Count, CurrentPosition - e.OldStartingIndex)))
                        {
                            MoveCurrentToLast();
                        }
                        NotifyCollectionChanged(e);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        NotifyCollectionChanged(e);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        MoveCurrentToPosition(-1);
                        NotifyCollectionChanged(e);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Read-only wrapper created in the constructor around the initial View collection; it
        /// holds the items but not the placeholder.
        /// </summary>
        public ReadOnlyObservableCollection<T> ReadOnlyView { get; protected set; }
        #endregion

        #region Filter
        /// <summary>
        /// Unsubscribes and drops the old filter watcher before building a new one, so only the
        /// latest watcher can trigger RefreshItem calls.
        /// </summary>
        protected void RefreshFilterWatchers()
        {
            if (this._FilterWatcher != null)
            {
                ((INotifyCollectionChanged)this._FilterWatcher).CollectionChanged -= FilterWatcherChanged;
            }
            this._FilterWatcher = null;
            ConnectFilterWatchers();
        }

        protected void ConnectFilterWatchers()
        {
            if (this.InternalList != null)
            {
                // With no filters no watcher is built, and IsAccepted accepts every item.
                if (this.FilterDescriptions.Any())
                {
                    // All filter expressions are merged into one AndAlso expression so a single
                    // watcher covers every filter.
                    Expression<Func<T, Boolean>> filterExpression = CombineUsingAndAlso(this.FilterDescriptions.Select(f => f.Expression).ToArray());
                    this._FilterWatcher = WatcherManager.GetTupleCollection(this.InternalList, filterExpression);
                    ((INotifyCollectionChanged)this._FilterWatcher).CollectionChanged += FilterWatcherChanged;
                }
            }
        }

        /// <summary>
        /// Example: filters a, b and c yield (a AndAlso b) AndAlso c as one lambda over the
        /// parameter of a; each later lambda is passed to the rewriter with its own parameter and
        /// that first parameter before its body is joined in.
        /// </summary>
        private static Expression<Func<TItem, Boolean>> CombineUsingAndAlso<TItem>(params Expression<Func<TItem, Boolean>>[] lambdaExpressions)
        {
            // Callers must pass at least one expression; ConnectFilterWatchers only calls this
            // when FilterDescriptions has items.
            if (lambdaExpressions.Count() == 0)
            {
                throw new Exception("Cannot combine zero expressions.  If you want an easy way out, combine the list with an always true expression.");
            }
            var rewriter = new ParameterReplacementRewriter();
            Expression<Func<TItem, Boolean>> combined = lambdaExpressions[0];
            foreach (var expression in lambdaExpressions.Skip(1))
            {
                var rewritten = rewriter.Rewrite<Func<TItem, Boolean>>(expression, expression.Parameters[0], combined.Parameters[0]);
                combined = Expression.Lambda<Func<TItem, Boolean>>(Expression.AndAlso(combined.Body, rewritten.Body), combined.Parameters[0]);
            }
            return combined;
        }

        public void AddFilter(Expression<Func<T, Boolean>> acceptExpression)
        {
            // Adding the description raises FilterDescriptions_CollectionChanged, which refilters
            // the whole view.
            this.FilterDescriptions.Add(new LambdaFilterDescription<T>(acceptExpression));
        }
        public ObservableCollection<LambdaFilterDescription<T>> FilterDescriptions { get; protected set; }

        void FilterDescriptions_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Refresh runs before the watcher is rebuilt; if Refresh is deferred, the watcher
            // still switches to the new filters at once.
            this.Refresh();
            this.RefreshFilterWatchers();
        }

        /// <summary>
        /// Accepts only items that pass every filter description, stopping at the first rejection;
        /// with no filters every item is accepted.
        /// </summary>
        protected Boolean IsAccepted(T item)
        {
            foreach (var f in this.FilterDescriptions)
            {
                if (!f.IsAccepted(item))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only Replace events are used: each must carry exactly one tuple whose Item1 is the
        /// source item, and that item is re-filtered and re-placed through RefreshItem.
        /// </summary>
        void FilterWatcherChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                if (e.NewItems.Count != 1)
                {
                    throw new Exception("Assumptions invalidated in PleasantCollectionView.FilterWatcherChanged");
                }
                this.RefreshItem(((Tuple<T, Boolean>)e.NewItems[0]).Item1);
            }
        }

        /// <summary>
        /// Watcher over InternalList for the combined filter, or null when there is no list or no
        /// filter.
        /// </summary>
        private IEnumerable<Tuple<T, Boolean>> _FilterWatcher;
        #endregion

        #region Sort
        public PleasantSortDescriptionCollection<T> SortDescriptions { get; protected set; }

        void SortDescriptions_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
            RefreshSortWatchers();
        }

        /// <summary>
        /// Each overload adds one sort key after the existing ones, which triggers a full Refresh;
        /// omitted direction and null placement are left to the LambdaSortDescription constructors.
        /// </summary>
        public void AddSortProperty(Expression<Func<T, Object>> sortProperty, ListSortDirection direction, Boolean nullFirst)
        {
            SortDescriptions.Add(new LambdaSortDescription<T>(sortProperty, direction, nullFirst));
        }
        public void AddSortProperty(Expression<Func<T, Object>> sortProperty, Boolean nullFirst)
        {
            SortDescriptions.Add(new LambdaSortDescription<T>(sortProperty, nullFirst));
        }
        public void AddSortProperty(Expression<Func<T, Object>> sortProperty, ListSortDirection direction)
        {
            SortDescriptions.Add(new LambdaSortDescription<T>(sortProperty, direction));
        }
        public void AddSortProperty(Expression<Func<T, Object>> sortProperty)
        {
            SortDescriptions.Add(new LambdaSortDescription<T>(sortProperty));
        }


        /// <summary>
        /// Rebuilds all lambda sorts from the WPF SortDescriptions on any change to them: each
        /// property name becomes a property-chain expression that keeps its direction. The
        /// replacement goes through SortDescriptions, whose change handler resorts the view.
        /// </summary>
        void ICollectionViewSortDescriptions_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            PleasantSortDescriptionCollection<T> newDescriptions = new PleasantSortDescriptionCollection<T>();
            foreach (System.ComponentModel.SortDescription desc in ((System.ComponentModel.ICollectionView)this).SortDescriptions)
            {
                newDescriptions.Add(new LambdaSortDescription<T>(ExpressionBuilder.PropertyChain<T, Object>(desc.PropertyName, true), desc.Direction));
            }
            SortDescriptions.Clear();
            SortDescriptions.AddRange(newDescriptions);
        }

        /// <summary>
        /// Checks whether an item still sits in order relative to its immediate neighbours in View.
        /// Items absent from View, a single-item view and an unsorted view count as sorted.
        /// Example: view [1, 5, 3] sorted ascending, item 5 at index 1: Compare(5, 3) &gt; 0, so it
        /// is not sorted and RefreshItem removes and re-inserts it.
        /// </summary>
        protected Boolean IsSorted(T item)
        {
            if (this.SortDescriptions.Count == 0)
            {
                return true;
            }
            if (!this.View.Contains(item))
            {
                return true;
            }
            int i = this.View.IndexOf(item);
            if (this.View.Count == 1)
            {
                return true;
            }
            if (i == 0)
            {
                return this.SortDescriptions.Compare(item, this.View[i + 1]) <= 0;
            }
            if (i == this.View.Count - 1)
            {
                return this.SortDescriptions.Compare(this.View[i - 1], item) <= 0;
            }
            //they must be somewhere in the middle.
            return this.SortDescriptions.Compare(item, this.View[i + 1]) <= 0 && this.SortDescriptions.Compare(this.View[i - 1], item) <= 0;
        }

        /// <summary>
        /// Unsubscribes and forgets every sort watcher, then builds fresh ones for the current list
        /// and sort descriptions.
        /// </summary>
        protected void RefreshSortWatchers()
        {
            foreach (INotifyCollectionChanged w in _SortWatchers)
            {
                w.CollectionChanged -= SortWatcherChanged;
            }
            _SortWatchers.Clear();
            this.ConnectSortWatchers();
        }

        protected void ConnectSortWatchers()
        {
            if (this.InternalList != null)
            {
                // One watcher per sort description over InternalList; a Replace from any of them
                // is handled by SortWatcherChanged.
                foreach (IEnumerable<Tuple<T, object>> w in this.SortDescriptions.Select(s => s.GetTupleCollection(this.InternalList)))
                {
                    ((INotifyCollectionChanged)w).CollectionChanged += SortWatcherChanged;
                    _SortWatchers.Add(w);
                }
            }
        }

        /// <summary>
        /// Same contract as FilterWatcherChanged, but its tuples carry the second value as Object.
        /// </summary>
        void SortWatcherChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                if (e.NewItems.Count != 1)
                {
                    throw new Exception("Assumptions invalidated in PleasantCollectionView.SortWatcherChanged");
                }
                this.RefreshItem(((Tuple<T, Object>)e.NewItems[0]).Item1);
            }
        }

        private readonly System.ComponentModel.SortDescriptionCollection _ICollectionViewSortDescriptions;
        private IList<IEnumerable<Tuple<T, Object>>> _SortWatchers;
        #endregion

        #region Watchers
        /// <summary>
        /// Builds watchers for the current filters and sorts without releasing existing ones;
        /// RefreshFilterWatchers and RefreshSortWatchers release the old watchers first.
        /// </summary>
        protected void ConnectWatchers()
        {
            this.ConnectFilterWatchers();
            this.ConnectSortWatchers();
        }

        /// <summary>
        /// Stops watcher events from reaching this view; the watcher references are kept in
        /// _FilterWatcher and _SortWatchers.
        /// </summary>
        protected void DisconnectWatchers()
        {
            if (this._FilterWatcher != null)
            {
                ((INotifyCollectionChanged)this._FilterWatcher).CollectionChanged -= FilterWatcherChanged;
            }
            foreach (INotifyCollectionChanged w in _SortWatchers)
            {
                w.CollectionChanged -= SortWatcherChanged;
            }
        }
        #endregion

        #region IEnumerable

        /// <summary>
        /// Yields the placeholder first or last according to NewItemPlaceholderPosition, matching
        /// the outer coordinates used for CurrentPosition and raised events; with None it is View's
        /// own enumerator.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (this.NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning)
            {
                return new[] { CollectionView.NewItemPlaceholder }.Concat<Object>(View.Cast<Object>()).GetEnumerator();
            }
            else if (this.NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtEnd)
            {
                return View.Cast<Object>().ConcatItem(CollectionView.NewItemPlaceholder).GetEnumerator();
            }
            else
            {
                return View.GetEnumerator();
            }
        }
        #endregion

        #region INotifyCollectionChanged
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises CollectionChanged with this view as sender; does nothing when nobody listens.
        /// </summary>
        protected void NotifyCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged.Invoke(this, e);
            }
        }

        /// <summary>
        /// Objects not of type T are found only when they are the placeholder and the placeholder
        /// is shown.
        /// </summary>
        public bool Contains(Object item)
        {
            var result = false;
            if (item is T)
            {
                result = View.Contains((T)item);
            }

            return result || (HasNewItemPlaceholder && item == CollectionView.NewItemPlaceholder);
        }

        /// <summary>
        /// Rebuilds View from scratch: clears it, a Reset that moves current before the first item,
        /// then adds the accepted source items, sorted when any sort descriptions exist. While an
        /// add, edit or deferral is open the call is queued instead, and each queued call runs in
        /// turn later.
        /// </summary>
        public void Refresh()
        {
            if (IsAddingNew || IsEditingItem || DelayRefresh)
            {
                _DeferredActions.Enqueue(new DeferredAction(Refresh));
                return;
            }
            View.Clear();
            // With no source list the view stays empty after the clear.
            if (InternalList == null) return;
            var list = new List<T>();
            foreach (var a in this.InternalList)
            {
                if (this.IsAccepted(a))
                {
                    list.Add(a);
                }
            }
            if (SortDescriptions.Count > 0)
            {
                list.Sort(this.SortDescriptions.Compare);
            }
            View.AddRange(list);
        }

        /// <summary>
        /// Re-evaluates one item: rejected items are removed, out-of-order items are removed and
        /// re-inserted at their sorted position, and newly accepted items are inserted. Items no
        /// longer in InternalList are ignored, which makes a queued refresh of a cancelled new item
        /// do nothing.
        /// </summary>
        protected void RefreshItem(T item)
        {
            if (IsAddingNew || IsEditingItem || DelayRefresh)
            {
                _DeferredActions.Enqueue(new DeferredAction(RefreshItem, item));
                return;
            }
            if (!InternalList.Contains(item)) return;
            
            if (!IsAccepted(item))
            {
                View.Remove(item);
                return;
            }
            if (!IsSorted(item))
            {
                View.Remove(item);
            }
            // Reached for an item removed as out of order or not shown before; without sort
            // descriptions it goes to the end of View.
            if (!View.Contains(item))
            {
                if (SortDescriptions.Count > 0)
                {
                    View.AddToSorted(item, SortDescriptions);
                }
                else
                {
                    View.Add(item);
                }
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Sets DelayRefresh until the returned object is disposed; the dispose handler clears the
        /// flag, and the DelayRefresh setter then runs the queued actions if no add or edit is
        /// open.
        /// </summary>
        public IDisposable DeferRefresh()
        {
            this.DelayRefresh = true;
            DelayRefreshManager defer = new DelayRefreshManager();
            defer.CanRefresh += delegate { DelayRefresh = false; };
            return defer;
        }

        /// <summary>
        /// A queued Refresh or RefreshItem call; the item is stored only for the Action&lt;T&gt;
        /// form.
        /// </summary>
        protected class DeferredAction
        {
            public DeferredAction(Action<T> action, T item)
            {
                this.Action = action;
                this.Item = item;
            }
            public DeferredAction(Action action)
            {
                this.Action = action;
            }

            public void Execute()
            {
                // The stored delegate's runtime type decides whether the item is passed.
                if(this.Action is Action<T>)
                {
                    this.Action.DynamicInvoke(this.Item);
                }
                else
                {
                    this.Action.DynamicInvoke();
                }
            }

            public Delegate Action { get; protected set; }
            public T Item { get; protected set; } 
        }

        /// <summary>
        /// Disposal only raises CanRefresh, and raises it again on each Dispose call.
        /// </summary>
        protected class DelayRefreshManager : IDisposable
        {
            public event EventHandler CanRefresh;

            public void Dispose()
            {
                if (CanRefresh != null)
                {
                    CanRefresh.Invoke(this, new EventArgs());
                }
            }
        }
        #endregion

        #region Currency

        /// <summary>
        /// With AtBeginning the first item is at outer position 1 because the placeholder holds 0;
        /// returns false, leaving current unchanged, when View is empty.
        /// </summary>
        public Boolean MoveCurrentToFirst()
        {
            if (View.Count == 0)
            {
                return false;
            }
            CurrentPosition = NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? 1 : 0;
            return true;
        }

        /// <summary>
        /// Example: three items with AtBeginning give position 3, which is View[2]; otherwise 2.
        /// </summary>
        public Boolean MoveCurrentToLast()
        {
            if (View.Count == 0)
            {
                return false;
            }
            CurrentPosition = NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning ? View.Count : View.Count - 1;
            return true;
        }

        /// <summary>
        /// Steps over the placeholder: with AtBeginning from -1 it jumps to 1, and with AtEnd from
        /// the last item it jumps to View.Count + 1. Returns whether the new position is an item;
        /// for example, AtEnd with 3 items and current 2 goes to 4 and returns false.
        /// </summary>
        public Boolean MoveCurrentToNext()
        {
            if ((NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning && CurrentPosition == -1)
                || (NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtEnd && CurrentPosition == View.Count - 1))
            {
                CurrentPosition += 2;
            }
            else
            {
                CurrentPosition += 1;
            }
            return !IsCurrentBeforeFirst && !IsCurrentAfterLast;
        }

        /// <summary>
        /// Mirror of MoveCurrentToNext: with AtBeginning from 1 it jumps to -1, and with AtEnd from
        /// View.Count + 1 it jumps back to the last item.
        /// </summary>
        public Boolean MoveCurrentToPrevious()
        {
            if ((NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning && CurrentPosition == 1)
                || (NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtEnd && CurrentPosition == View.Count + 1))
            {
                CurrentPosition -= 2;
            }
            else
            {
                CurrentPosition -= 1;
            }
            return !IsCurrentBeforeFirst && !IsCurrentAfterLast;
        }

        /// <summary>
        /// The placeholder and unknown items set current before the first item and return false;
        /// otherwise the view index is shifted by one for AtBeginning.
        /// </summary>
        public Boolean MoveCurrentTo(Object item)
        {
            if (!Contains(item) || item == CollectionView.NewItemPlaceholder)
            {
                CurrentPosition = -1;
                return false;
            }
            CurrentPosition = NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning
                ? View.IndexOf((T)item) + 1
                : View.IndexOf((T)item);
            return true;
        }

        /// <summary>
        /// The placeholder's position is refused and current stays put, but the result still
        /// reports whether current is on an item; other positions are stored without a range check,
        /// so out-of-range values make the result false.
        /// </summary>
        public Boolean MoveCurrentToPosition(int position)
        {
            if (!(NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning && position == 0)
                && !(NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtEnd && position == View.Count))
            {
                CurrentPosition = position;
            }
            return !IsCurrentBeforeFirst && !IsCurrentAfterLast;
        }
        #endregion

        #region Inherited

        protected const String ViewProperty = "View";
        public System.Globalization.CultureInfo Culture { get; set; }
        public IEnumerable SourceCollection { get { return this.InternalList; } }
        System.Predicate<Object> System.ComponentModel.ICollectionView.Filter { get; set; }
        Boolean System.ComponentModel.ICollectionView.CanFilter { get { return false; } }
        public const String FilterDescriptionsProperty = "FilterDescriptions";
        System.ComponentModel.SortDescriptionCollection System.ComponentModel.ICollectionView.SortDescriptions 
        {
            get 
            {
                return this._ICollectionViewSortDescriptions;
            }
        }
        /// <summary>
        /// Sorting is offered to WPF through the SortDescriptionCollection bridge; grouping is not,
        /// and the group members return new empty collections on each read.
        /// </summary>
        Boolean System.ComponentModel.ICollectionView.CanSort { get { return true; } }
        Boolean System.ComponentModel.ICollectionView.CanGroup { get { return false; } }
        ObservableCollection<GroupDescription> System.ComponentModel.ICollectionView.GroupDescriptions { get { return new ObservableCollection<GroupDescription>(); } }
        ReadOnlyObservableCollection<Object> System.ComponentModel.ICollectionView.Groups { get { return new ReadOnlyObservableCollection<Object>(new ObservableCollection<object>()); } }

        public const String SortDescriptionsProperty = "SortDescriptions";


        public Boolean IsEmpty
        {
            // A shown placeholder makes the view non-empty even with no items.
            get { return !HasNewItemPlaceholder && View.Count == 0; }
        }

        /// <summary>
        /// Returns null when current is outside the items; with AtBeginning outer position p maps
        /// to View[p - 1]. With AtEnd, a current of View.Count, the placeholder, counts as after
        /// last, so null is returned.
        /// </summary>
        public Object CurrentItem
        {
            get 
            {
                if (this.IsCurrentBeforeFirst || this.IsCurrentAfterLast)
                {
                    return null;
                }
                return this.NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning 
                    ? View[CurrentPosition - 1] 
                    : View[CurrentPosition];
            }
        }

        /// <summary>
        /// Raises a cancellable CurrentChanging first; if any handler cancels, the position is not
        /// stored and CurrentChanged is not raised.
        /// </summary>
        public int CurrentPosition
        {
            get { return _CurrentPosition; }
            protected set
            {
                var args = new CurrentChangingEventArgs(true);
                if (CurrentChanging != null)
                {
                    CurrentChanging(this, args);
                }
                if (args.Cancel)
                {
                    return;
                }
                _CurrentPosition = value;
                if (CurrentChanged != null)
                {
                    CurrentChanged(this, new EventArgs());
                }
            }
        }
        private int _CurrentPosition;

        /// <summary>
        /// Example with AtBeginning and 3 items: positions 1 to 3 are items, and 4 is after last.
        /// </summary>
        public Boolean IsCurrentAfterLast
        {
            get 
            {
                if (this.NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning)
                {
                    return this.CurrentPosition - 1 >= View.Count;
                }
                return this.CurrentPosition >= this.View.Count;
                
            }
        }

        /// <summary>
        /// With AtBeginning position 0 is the placeholder, so it counts as before first.
        /// </summary>
        public Boolean IsCurrentBeforeFirst
        {
            get
            {
                if (this.NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning)
                {
                    return this.CurrentPosition - 1 < 0;
                }
                return this.CurrentPosition < 0;
            }
        }

        public event CurrentChangingEventHandler CurrentChanging;

        public event EventHandler CurrentChanged;

        /// <summary>
        /// IsAddingNew is set before the item is added, so InternalList_CollectionChanged shows it
        /// next to the placeholder and queues its RefreshItem; filtering and sorting of the new
        /// item wait for CommitNew. Without a factory, T needs a parameterless constructor.
        /// </summary>
        public Object AddNew()
        {
            this.IsAddingNew = true;
            this.CurrentAddItem = CreateNewItem == null 
                ? (Object)Activator.CreateInstance<T>() 
                : (Object)CreateNewItem();
           
            this.InternalList.Add((T)this.CurrentAddItem);
            return this.CurrentAddItem;
        }

        /// <summary>
        /// Clearing the flag lets the queued actions, including the new item's RefreshItem, run
        /// unless an edit or deferral is still open.
        /// </summary>
        public void CommitNew()
        {
            this.IsAddingNew = false;
            ExecuteDeferredActions();
        }

        public void CancelNew()
        {
            // Removal happens while IsAddingNew is still true, so the View removal is immediate
            // and the queued RefreshItem later finds the item gone from InternalList and does
            // nothing.
            this.Remove(CurrentAddItem);
            this.IsAddingNew = false;
            ExecuteDeferredActions();
        }

        /// <summary>
        /// index is an outer position: with AtBeginning, index 3 removes View[2]. The item is
        /// removed from InternalList and leaves View through the source's change event.
        /// </summary>
        public void RemoveAt(int index)
        {
            if((NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning && index == 0) 
                || (NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtEnd && index == View.Count))
            {
                throw new InvalidOperationException("Removing the NewItem placeholder is not allowed.");
            }
            if (NewItemPlaceholderPosition == NewItemPlaceholderPosition.AtBeginning)
            {
                this.InternalList.Remove(View[index - 1]);
            }
            else
            {
                this.InternalList.Remove(View[index]);
            }
        }

        /// <summary>
        /// The argument is cast to T, so other objects throw InvalidCastException; like RemoveAt,
        /// this changes only the source list.
        /// </summary>
        public void Remove(Object item)
        {
            if (item == CollectionView.NewItemPlaceholder)
            {
                throw new InvalidOperationException("Removing the NewItem placeholder is not allowed.");
            }
            this.InternalList.Remove((T)item);
        }

        public void EditItem(Object item)
        {
            
            if (item == CollectionView.NewItemPlaceholder)
            {
                throw new ArgumentException("Editing the NewItem placeholder is not allowed.", "item");
            }
            //Check below is because an item might be added and then have properties changed while it should still be treated as an AddNew 
            //(a datagrid adds a new item then sets the same value in two cells, which winds up being hoisted to EditItem) 
            if(!this.IsAddingNew)
            { 
                this.IsEditingItem = true;
            }
            // CurrentEditItem is set even during an add, so CommitEdit or CancelEdit can end the
            // item's IEditableObject edit while IsAddingNew stays true.
            this.CurrentEditItem = item;

            var editable = CurrentEditItem as IEditableObject;
            if (editable != null)
            {
                editable.BeginEdit();
            }
        }

        /// <summary>
        /// Ends the edit on the item if it supports IEditableObject, then clears IsEditingItem;
        /// queued actions run only if no add or deferral remains open.
        /// </summary>
        public void CommitEdit()
        {
            var editable = CurrentEditItem as IEditableObject;
            if (editable != null)
            {
                editable.EndEdit();
            }
            this.IsEditingItem = false;
            ExecuteDeferredActions();
        }

        /// <summary>
        /// Restoring the item's values is left to its IEditableObject.CancelEdit; RefreshItem calls
        /// queued during the edit still run afterward.
        /// </summary>
        public void CancelEdit()
        {
            var editable = CurrentEditItem as IEditableObject;
            if (editable != null)
            {
                editable.CancelEdit();
            }
            this.IsEditingItem = false;
            ExecuteDeferredActions();
        }

        /// <summary>
        /// Changing the position triggers Refresh so listeners get a Reset, since every outer index
        /// shifts.
        /// </summary>
        public System.ComponentModel.NewItemPlaceholderPosition NewItemPlaceholderPosition
        {
            get { return _NewItemPlaceholderPosition; }
            set 
	        {
                _NewItemPlaceholderPosition = value;
                Refresh();
	        }
        }

        private NewItemPlaceholderPosition _NewItemPlaceholderPosition;

        public Boolean HasNewItemPlaceholder
        {
            get { return NewItemPlaceholderPosition != System.ComponentModel.NewItemPlaceholderPosition.None; }
        }

        /// <summary>
        /// A forced value wins; otherwise a new item must be creatable (factory, value type or
        /// public parameterless constructor), and the source list must exist and not be read-only.
        /// </summary>
        public Boolean CanAddNew
        {
            get 
            {
                if (_ForceCanAddNew != null) return (Boolean)_ForceCanAddNew;
                var result = this.CreateNewItem != null || typeof(T).IsValueType || typeof(T).GetConstructor(new Type[0]) != null;
                return result && this.InternalList != null && !this.InternalList.IsReadOnly;
            }
        }

        public Boolean IsAddingNew { get; protected set; }

        public Object CurrentAddItem { get; protected set; }

        public Boolean IsEditingItem { get; protected set; }

        public Boolean CanCancelEdit
        {
            get { return this.IsEditingItem && this.CurrentEditItem is IEditableObject; }
        }
        private Boolean? _ForceCanAddNew;

        public Object CurrentEditItem { get; protected set; }

        /// <summary>
        /// Removal needs only a writable source list.
        /// </summary>
        public Boolean CanRemove
        {
            get { return this.InternalList != null && !this.InternalList.IsReadOnly; }
        }

        /// <summary>
        /// Clearing the flag replays the queued actions, subject to the checks in
        /// ExecuteDeferredActions; setting it only makes new Refresh and RefreshItem calls queue.
        /// </summary>
        protected Boolean DelayRefresh
        {
            get { return _DelayRefresh; }
            set
            {
                _DelayRefresh = value;
                if(!_DelayRefresh)
                {
                    ExecuteDeferredActions();
                }
            }
        }
        private Boolean _DelayRefresh;


        /// <summary>
        /// FIFO queue, so queued refreshes run in the order they were requested.
        /// </summary>
        private readonly Queue<DeferredAction> _DeferredActions = new Queue<DeferredAction>();

        /// <summary>
        /// Drains the queue only when no add, edit or deferral is open; otherwise actions wait for
        /// the next CommitNew, CancelNew, CommitEdit, CancelEdit or end of a deferral. Because the
        /// flags are clear while draining, each replayed Refresh or RefreshItem runs directly
        /// instead of queueing again.
        /// </summary>
        private void ExecuteDeferredActions()
        {
            if(_DeferredActions.Count > 0 && !IsAddingNew && !IsEditingItem && !DelayRefresh)
            {
                while(_DeferredActions.Count > 0)
                {
                    _DeferredActions.Dequeue().Execute();
                }

            }
        }
        #endregion
    }
}
