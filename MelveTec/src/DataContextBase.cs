/*
 * Provides a base data context that adds per-property caching, change notification and
 * transactional saving on top of a DataRepository and its NHibernate session. Derived properties
 * call the Read, Edit, Create and EditOrCreate helpers with a lambda naming the property. The
 * member name becomes the key into read-only or editable caches, so each loader runs once until
 * Refresh or ClearProperty empties that cache. Editable entries are what Save writes to the
 * session and what IsModified and NewObjectsPresent inspect. SaveAndFlush raises two cancellable
 * events and saves inside a ReadCommitted transaction, then refreshes every other registered
 * context that has AutoRefresh on and no pending changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using NHibernate;
using SelviTia.Support.Wpf;
using Pleasant.Watchers;
using Pleasant.DataValidation;
using Obtics.Values;
using Pleasant.Extensions;

namespace MelveTec
{
    /// <summary>
    /// Every constructed instance joins a static registry in Initialize and leaves it only in
    /// Dispose. Until it is disposed, a context stays referenced and can be refreshed whenever
    /// another context saves.
    /// </summary>
    public class DataContextBase : DataRepository, INotifyPropertyChanged, IValidated
    {
        public DataContextBase()
        {
            Initialize();
        }

        /// <summary>
        /// Passes the repository to the base constructor; both constructors finish with the same
        /// Initialize.
        /// </summary>
        public DataContextBase(DataRepository repository)
            : base(repository)
        {
            Initialize();
        }

        private void Initialize()
        {
            RegisteredContexts.Add(this);
            // The WatcherManager must exist before AutoRefresh is set, because the setter calls
            // NotifyPropertyChanged through it. The backing field starts false, so assigning true
            // here always raises that notification.
            _WatcherManager = new WatcherManager((INotifyPropertyChanged)this);
            AutoRefresh = true;
        }

        /// <summary>
        /// Shared by all instances; RefreshAllContexts walks it to reach every live context.
        /// </summary>
        private static readonly List<DataContextBase> RegisteredContexts = new List<DataContextBase>();

        private WatcherManager _WatcherManager;

        public event EventHandler<NewMessageEventArgs> NewMessage;
        public void NotifyNewMessage(string message)
        {
            NotifyNewMessage(message, null);
        }

        /// <summary>
        /// Throws when nothing is subscribed instead of dropping the message, and puts the message
        /// text into the exception. The caption may be null, which is what the one-argument
        /// overload passes.
        /// </summary>
        public void NotifyNewMessage(string message, string caption)
        {
            if (NewMessage is null)
                throw new Exception($"A NewMessage event occurred in a DataContextBase, but there were no subscribers.\n{message}");
            else
                NewMessage(this, new NewMessageEventArgs(message, caption));
        }

        /// <summary>
        /// Both Getter overloads hand the property lambda and value expression to the
        /// WatcherManager, which owns whatever tracking they set up.
        /// </summary>
        public IEnumerable<T> Getter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> expression)
        {
            return _WatcherManager.Getter(property, expression);
        }

        public T Getter<T>(Expression<Func<T>> property, Expression<Func<T>> expression)
        {
            return _WatcherManager.Getter(property, expression);
        }

        public IList<T> TemporaryListGetter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> itemsExpression)
        {
            return _WatcherManager.TemporaryListGetter(property, itemsExpression);
        }

        /// <summary>
        /// Holds one cascaded value provider per property name; Refresh clears it so the next read
        /// rebuilds it.
        /// </summary>
        private readonly Dictionary<string, IEnumerable> _EnumerablePropertyGetters = new Dictionary<string, IEnumerable>();

        /// <summary>
        /// ExpressionObserver rewrites the expression, and the result is compiled and invoked once,
        /// then wrapped by ValueProvider.Cascade. Later calls with the same property name return
        /// that same wrapper and ignore the expression they pass.
        /// </summary>
        public IEnumerable<T> RefreshingGetter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> expression)
        {
            // The property lambda must be a plain member access such as () => Orders, giving the
            // key "Orders"; any other body shape throws InvalidCastException on this cast.
            var propertyName = ((MemberExpression)property.Body).Member.Name;
            if(!_EnumerablePropertyGetters.ContainsKey(propertyName))
            {
                _EnumerablePropertyGetters[propertyName] = ValueProvider.Cascade(ExpressionObserver.Rewrite(expression).Compile()());
            }
            return (IEnumerable<T>)_EnumerablePropertyGetters[propertyName];
        }

        private readonly Dictionary<string, INotifyPropertyChanged> _PropertyGetters = new Dictionary<string, INotifyPropertyChanged>();
        /// <summary>
        /// Notifiers are created once per name and survive Refresh, while the matching entries in
        /// _PropertyGetters are dropped and rebuilt on the next read.
        /// </summary>
        private readonly Dictionary<string, PropertyChangedNotifier> _PropertyChangedNotifiers = new Dictionary<string, PropertyChangedNotifier>();

        public T RefreshingGetter<T>(Expression<Func<T>> property, Expression<Func<T>> expression)
        {
            var propertyName = ((MemberExpression)property.Body).Member.Name;
            if(!_PropertyChangedNotifiers.ContainsKey(propertyName))
            {
                // The notifier is created before the watcher so that
                // DisconnectPropertyChangedNotifiers can always find a handler for every getter
                // key.
                _PropertyChangedNotifiers[propertyName] = new PropertyChangedNotifier(() => NotifyPropertyChanged(propertyName));
            }

            if(!_PropertyGetters.ContainsKey(propertyName))
            {
                // The compiled result must implement both INotifyPropertyChanged and
                // IValueProvider<T>; the casts below throw otherwise.
                var watcher = ExpressionObserver.Rewrite(expression).Compile()();
                _PropertyGetters[propertyName] = (INotifyPropertyChanged)watcher;
                ((INotifyPropertyChanged)watcher).PropertyChanged += _PropertyChangedNotifiers[propertyName].PropertyChangedHandler;
            }
            // When the watcher changes, the stored notifier raises PropertyChanged for this name,
            // so bindings read again and get the watcher's current Value.
            return ((IValueProvider<T>)_PropertyGetters[propertyName]).Value;
        }

        /// <summary>
        /// Raised only after a committed transaction and after other registered contexts have been
        /// refreshed.
        /// </summary>
        public event EventHandler Saved;
        protected virtual void OnSaved(object sender, EventArgs e)
        {
            Saved?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised first in SaveAndFlush, before CanSave is checked; setting Cancel makes
        /// SaveAndFlush return false.
        /// </summary>
        public event CancelEventHandler SavingBeforeValidation;
        protected virtual void OnSavingBeforeValidation(object sender, CancelEventArgs e)
        {
            SavingBeforeValidation?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised only once CanSave is true; a cancel here also returns false before any
        /// transaction starts.
        /// </summary>
        public event CancelEventHandler SavingAfterValidation;
        protected virtual void OnSavingAfterValidation(object sender, CancelEventArgs e)
        {
            SavingAfterValidation?.Invoke(sender, e);
        }

        protected void RegisterForNotify(string destinationProperty, params string[] sourceWatchers)
        {
            _WatcherManager.RegisterForNotify(destinationProperty, sourceWatchers);
        }

        protected void RegisterForNotify(
            EventHandler<WatcherEventArgs> changedDelegate,
            params string[] sourceWatchers)
        {
            _WatcherManager.RegisterForNotify(changedDelegate, sourceWatchers);
        }

        private readonly Dictionary<string, object> _CachedReadOnlyObjects = new Dictionary<string, object>();
        /// <summary>
        /// Editable entries are the ones Save writes and NewObjectsPresent checks; read-only
        /// entries are never saved.
        /// </summary>
        private readonly Dictionary<string, object> _CachedEditableObjects = new Dictionary<string, object>();
        /// <summary>
        /// Maps a property name to the identifier the session gave its editable object when Save
        /// first found it untracked. Create uses this id to reload that row instead of building
        /// another new object.
        /// </summary>
        private readonly Dictionary<string, object> _NewObjectIds = new Dictionary<string, object>();
        /// <summary>
        /// The subset of those ids that SaveAndFlush committed. Refresh keeps only these and drops
        /// ids from saves that never committed, such as the Save that IsModified runs.
        /// </summary>
        private readonly Dictionary<string, object> _PersistedNewObjectIds = new Dictionary<string, object>();

        /// <summary>
        /// Runs result at most once per property name and cache kind, and returns the stored value
        /// on later calls. A stored null counts as cached and is not queried again until Refresh or
        /// ClearProperty removes it. Editable and read-only values live in separate dictionaries,
        /// so one name can hold one of each.
        /// </summary>
        protected T CacheObject<T>(
            Expression<Func<T>> property,
            Func<T> result,
            bool isEditable,
            bool isRequired)
            where T : class
        {
            // Only the member name is kept, so () => a.Customer and () => b.Customer share the key
            // "Customer".
            var propertyName = ((MemberExpression)property.Body).Member.Name;
            T returnValue;
            if (isEditable)
            {
                if (!_CachedEditableObjects.ContainsKey(propertyName))
                {
                    _CachedEditableObjects[propertyName] = result();
                }
                returnValue = (T)_CachedEditableObjects[propertyName];
            }
            else
            {
                if (!_CachedReadOnlyObjects.ContainsKey(propertyName))
                {
                    _CachedReadOnlyObjects[propertyName] = result();
                }
                returnValue = (T)_CachedReadOnlyObjects[propertyName];
            }
            // A required value that came back null flags the whole context invalid, and nothing in
            // this method sets the flag back. The check runs on every call, so a cached null keeps
            // asserting it.
            if (isRequired && returnValue is null)
                IsContextInvalid = true;
            return returnValue;
        }

        public const string IsContextInvalidProperty = "IsContextInvalid";
        private bool _IsContextInvalid;
        /// <summary>
        /// The setter raises the notification on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool IsContextInvalid
        {
            get
            {
                return _IsContextInvalid;
            }
            set
            {
                _IsContextInvalid = value;
                NotifyPropertyChanged(IsContextInvalidProperty);
            }
        }

        private readonly Dictionary<string, IRepositoryCollection> _CachedReadOnlyCollections = new Dictionary<string, IRepositoryCollection>();
        private readonly Dictionary<string, IRepositoryCollection> _CachedEditableCollections = new Dictionary<string, IRepositoryCollection>();
        /// <summary>
        /// resultSet runs once per name and kind, and its items are wrapped in a
        /// RepositoryCollection bound to this context. Only collections in the editable dictionary
        /// are saved by Save and scanned by NewObjectsPresent.
        /// </summary>
        protected IObservableList<T> CacheCollection<T>(Expression<Func<IEnumerable<T>>> property, Func<IEnumerable<T>> resultSet, bool isEditable)
            where T : class
        {
            var propertyName = ((MemberExpression)property.Body).Member.Name;
            if (isEditable)
            {
                if (!_CachedEditableCollections.ContainsKey(propertyName))
                {
                    _CachedEditableCollections[propertyName] = new RepositoryCollection<T>(this, resultSet());
                }
                return (IObservableList<T>)_CachedEditableCollections[propertyName];
            }
            else
            {
                if (!_CachedReadOnlyCollections.ContainsKey(propertyName))
                {
                    _CachedReadOnlyCollections[propertyName] = new RepositoryCollection<T>(this, resultSet());
                }
                return (IObservableList<T>)_CachedReadOnlyCollections[propertyName];
            }
        }

        #region Read-only Methods

        #region RegisterProperty

        /// <summary>
        /// Read-only and not required, so a null result is cached without marking the context
        /// invalid.
        /// </summary>
        public T RegisterProperty<T>(Expression<Func<T>> property, Func<T> func)
            where T : class
        {
            return CacheObject(property, func, false, false);
        }

        #endregion

        #region ReadSingle

        /// <summary>
        /// Every ReadSingle overload ends in the Func overload, which caches a read-only value with
        /// isRequired true, so a null result flags IsContextInvalid. Each query is wrapped in a
        /// lambda so it runs only when the cache misses.
        /// </summary>
        public T ReadSingle<T>(Expression<Func<T>> property)
            where T : class
        {
            return ReadSingle(property, Single<T>);
        }

        public T ReadSingle<T>(Expression<Func<T>> property, object id)
            where T : class
        {
            return ReadSingle(property, () => Single<T>(id));
        }

        public T ReadSingle<T>(Expression<Func<T>> property, IQueryable<T> query)
            where T : class
        {
            // Queryable.Single throws when the query yields zero or several rows. The exception
            // escapes CacheObject before anything is stored, so the next read runs the query
            // again.
            return ReadSingle(property, () => query.Single());
        }

        public T ReadSingle<T>(Expression<Func<T>> property, IQuery query)
            where T : class
        {
            return ReadSingle(property, () => query.Single<T>());
        }
        public T ReadSingle<T>(Expression<Func<T>> property, ICriteria query)
            where T : class
        {
            return ReadSingle(property, () => query.Single<T>());
        }

        public T ReadSingle<T>(Expression<Func<T>> property, Func<T> query)
            where T : class
        {
            return CacheObject(property, query, false, true);
        }

        #endregion

        #region ReadSingleOrDefault

        /// <summary>
        /// Same routing as ReadSingle, but not required: a missing row caches null and leaves
        /// IsContextInvalid untouched.
        /// </summary>
        public T ReadSingleOrDefault<T>(Expression<Func<T>> property)
            where T : class
        {
            return ReadSingleOrDefault(property, SingleOrDefault<T>);
        }

        public T ReadSingleOrDefault<T>(Expression<Func<T>> property, object id)
            where T : class
        {
            return ReadSingleOrDefault(property, () => SingleOrDefault<T>(id));
        }

        public T ReadSingleOrDefault<T>(Expression<Func<T>> property, IQueryable<T> query)
            where T : class
        {
            return ReadSingleOrDefault(property, () => query.SingleOrDefault());
        }

        public T ReadSingleOrDefault<T>(Expression<Func<T>> property, IQuery query)
            where T : class
        {
            return ReadSingleOrDefault(property, () => query.SingleOrDefault<T>());
        }
        public T ReadSingleOrDefault<T>(Expression<Func<T>> property, ICriteria query)
            where T : class
        {
            return ReadSingleOrDefault(property, () => query.SingleOrDefault<T>());
        }

        public T ReadSingleOrDefault<T>(Expression<Func<T>> property, Func<T> query)
            where T : class
        {
            return CacheObject(property, query, false, false);
        }

        #endregion

        #region ReadList

        /// <summary>
        /// Collections read this way are cached read-only and are never saved.
        /// </summary>
        public IList<T> ReadList<T>(Expression<Func<IEnumerable<T>>> property)
            where T : class
        {
            return ReadList(property, List<T>);
        }

        public IList<T> ReadList<T>(Expression<Func<IEnumerable<T>>> property, IQueryable<T> query)
            where T : class
        {
            return ReadList(property, () => query.List());
        }

        public IList<T> ReadList<T>(Expression<Func<IEnumerable<T>>> property, IQuery query)
            where T : class
        {
            // The method group query.List<T> is bound here but invoked only when the cache misses.
            return ReadList(property, query.List<T>);
        }

        public IList<T> ReadList<T>(Expression<Func<IEnumerable<T>>> property, ICriteria query)
            where T : class
        {
            return ReadList(property, query.List<T>);
        }

        public IList<T> ReadList<T>(Expression<Func<IEnumerable<T>>> property, Func<IEnumerable<T>> query)
            where T : class
        {
            return CacheCollection(property, query, false);
        }

        #endregion

        #endregion

        #region Editable Methods

        #region EditSingle

        /// <summary>
        /// Editable and required: the object is written by Save, and a null result marks the
        /// context invalid.
        /// </summary>
        public T EditSingle<T>(Expression<Func<T>> property)
            where T : class
        {
            return EditSingle(property, Single<T>);
        }

        public T EditSingle<T>(Expression<Func<T>> property, object id)
            where T : class
        {
            return EditSingle(property, () => Single<T>(id));
        }

        public T EditSingle<T>(Expression<Func<T>> property, IQueryable<T> query)
            where T : class
        {
            return EditSingle(property, () => query.Single());
        }

        public T EditSingle<T>(Expression<Func<T>> property, IQuery query)
            where T : class
        {
            return EditSingle(property, query.Single<T>);
        }
        public T EditSingle<T>(Expression<Func<T>> property, ICriteria query)
            where T : class
        {
            return EditSingle(property, query.Single<T>);
        }

        public T EditSingle<T>(Expression<Func<T>> property, Func<T> query)
            where T : class
        {
            return CacheObject(property, query, true, true);
        }

        #endregion

        #region EditSingleOrDefault

        /// <summary>
        /// Editable but not required; a null result is cached and then skipped by Save and
        /// NewObjectsPresent.
        /// </summary>
        public T EditSingleOrDefault<T>(Expression<Func<T>> property)
            where T : class
        {
            return EditSingleOrDefault(property, SingleOrDefault<T>);
        }

        public T EditSingleOrDefault<T>(Expression<Func<T>> property, object id)
            where T : class
        {
            return EditSingleOrDefault(property, () => SingleOrDefault<T>(id));
        }

        public T EditSingleOrDefault<T>(Expression<Func<T>> property, IQueryable<T> query)
            where T : class
        {
            return EditSingleOrDefault(property, () => query.SingleOrDefault());
        }

        public T EditSingleOrDefault<T>(Expression<Func<T>> property, IQuery query)
            where T : class
        {
            return EditSingleOrDefault(property, query.SingleOrDefault<T>);
        }
        public T EditSingleOrDefault<T>(Expression<Func<T>> property, ICriteria query)
            where T : class
        {
            return EditSingleOrDefault(property, query.SingleOrDefault<T>);
        }

        public T EditSingleOrDefault<T>(Expression<Func<T>> property, Func<T> query)
            where T : class
        {
            return CacheObject(property, query, true, false);
        }

        #endregion

        #region EditList

        /// <summary>
        /// The resulting collection is editable, so Save calls its own Save and NewObjectsPresent
        /// checks each item.
        /// </summary>
        public IList<T> EditList<T>(Expression<Func<IEnumerable<T>>> property)
            where T : class
        {
            return EditList(property, List<T>);
        }

        public IList<T> EditList<T>(Expression<Func<IEnumerable<T>>> property, IQueryable<T> query)
            where T : class
        {
            return EditList(property, () => query.List());
        }

        public IList<T> EditList<T>(Expression<Func<IEnumerable<T>>> property, IQuery query)
            where T : class
        {
            return EditList(property, query.List<T>);
        }

        public IList<T> EditList<T>(Expression<Func<IEnumerable<T>>> property, ICriteria query)
            where T : class
        {
            return EditList(property, query.List<T>);
        }

        public IList<T> EditList<T>(Expression<Func<IEnumerable<T>>> property, Func<IEnumerable<T>> query)
            where T : class
        {
            return CacheCollection(property, query, true);
        }

        #endregion

        #region Create

        public T Create<T>(Expression<Func<T>> property)
            where T : class
        {
            return Create(property, New<T>);
        }

        /// <summary>
        /// On first access with no recorded id, factory builds an object the session does not track
        /// yet, so NewObjectsPresent reports it and Save assigns it an id. Once an id such as 42 is
        /// recorded for this name, a cache miss loads Single&lt;T&gt;(42) instead. After a refresh
        /// that kept the id, the property therefore shows the stored row rather than a second new
        /// object.
        /// </summary>
        public T Create<T>(Expression<Func<T>> property, Func<T> factory)
            where T : class
        {
            var propertyName = ((MemberExpression)property.Body).Member.Name;
            return CacheObject(
                property,
                () => !_NewObjectIds.ContainsKey(propertyName) ? factory() : Single<T>(_NewObjectIds[propertyName]),
                true,
                true);
        }

        /// <summary>
        /// Starts as an empty editable collection; items added to it count as new until the session
        /// contains them.
        /// </summary>
        public IList<T> CreateList<T>(Expression<Func<IEnumerable<T>>> property)
            where T : class
        {
            return CacheCollection(property, Enumerable.Empty<T>, true);
        }

        #endregion

        #region EditOrCreate

        /// <summary>
        /// Looks up with SingleOrDefault&lt;T&gt;() and no id, then falls back to New&lt;T&gt;()
        /// when nothing is found.
        /// </summary>
        public T EditOrCreate<T>(Expression<Func<T>> property)
            where T : class
        {
            return EditOrCreate(property, New<T>);
        }

        public T EditOrCreate<T>(Expression<Func<T>> property, Func<T> factory)
            where T : class
        {
            return EditOrCreateFunc(property, SingleOrDefault<T>, factory);
        }

        public T EditOrCreate<T>(Expression<Func<T>> property, object id)
            where T : class
        {
            return EditOrCreate(property, id, New<T>);
        }

        /// <summary>
        /// A non-null id loads through EditSingle, which marks the context invalid if the row is
        /// missing; a null id goes to Create. Both paths use the same cache key, so whichever runs
        /// first for a property sets its value until the cache is cleared.
        /// </summary>
        public T EditOrCreate<T>(Expression<Func<T>> property, object id, Func<T> factory)
            where T : class
        {
            if (!(id is null))
            {
                return EditSingle(property, id);
            }
            else
            {
                return Create(property, factory);
            }
        }

        public T EditOrCreate<T>(Expression<Func<T>> property, IQueryable<T> query)
            where T : class
        {
            return EditOrCreate(property, query, New<T>);
        }

        public T EditOrCreate<T>(Expression<Func<T>> property, IQueryable<T> query, Func<T> factory)
            where T : class
        {
            return EditOrCreateFunc(property, () => query.SingleOrDefault(), factory);
        }

        public T EditOrCreate<T>(Expression<Func<T>> property, IQuery query)
            where T : class
        {
            return EditOrCreate(property, query, New<T>);
        }

        public T EditOrCreate<T>(Expression<Func<T>> property, IQuery query, Func<T> factory)
            where T : class
        {
            return EditOrCreateFunc(property, query.SingleOrDefault<T>, factory);
        }
        public T EditOrCreate<T>(Expression<Func<T>> property, ICriteria query)
            where T : class
        {
            return EditOrCreate(property, query, New<T>);
        }

        public T EditOrCreate<T>(Expression<Func<T>> property, ICriteria query, Func<T> factory)
            where T : class
        {
            return EditOrCreateFunc(property, query.SingleOrDefault<T>, factory);
        }

        public T EditOrCreateFunc<T>(Expression<Func<T>> property, Func<T> query)
            where T : class
        {
            return EditOrCreateFunc(property, query, New<T>);
        }

        /// <summary>
        /// The query runs first, and factory is called only when it returns null. The result is
        /// cached as editable and required, so a factory that returns null would mark the context
        /// invalid.
        /// </summary>
        public T EditOrCreateFunc<T>(Expression<Func<T>> property, Func<T> query, Func<T> factory)
            where T : class
        {
            return CacheObject(
                property,
                () =>
                {
                    var queried = query();
                    if (queried is null)
                    {
                        queried = factory();
                    }
                    return queried;
                },
                true,
                true);
        }

        #endregion

        #region Clear

        /// <summary>
        /// Removes the name from all four value caches and then notifies, so the next read reloads
        /// it. Watcher getters and new-object ids are left alone, which lets a Create property
        /// reload its saved row.
        /// </summary>
        public void ClearProperty<T>(Expression<Func<T>> property)
        {
            var propertyName = ((MemberExpression)property.Body).Member.Name;

            _CachedReadOnlyObjects.Remove(propertyName);
            _CachedEditableObjects.Remove(propertyName);
            _CachedReadOnlyCollections.Remove(propertyName);
            _CachedEditableCollections.Remove(propertyName);
            NotifyPropertyChanged(propertyName);
        }

        /// <summary>
        /// Each getter is unsubscribed using the notifier stored under the same key. The notifiers
        /// themselves are kept so RefreshingGetter can reuse them.
        /// </summary>
        private void DisconnectPropertyChangedNotifiers()
        {
            foreach (var item in _PropertyGetters.Keys)
            {
                _PropertyGetters[item].PropertyChanged -= _PropertyChangedNotifiers[item].PropertyChangedHandler;
            }
            _PropertyGetters.Clear();
        }

        #endregion

        #endregion

        #region Refresh

        public override void Refresh()
        {
            // The whole refresh runs inside a DataScope built from this context, including the
            // OnRefresh hook.
            using (new DataScope(RepoSource.Existing(this)))
            {
                base.Refresh();
                // Keys are gathered before any cache is cleared so that every property that had a
                // value gets notified. A name present in several caches is notified once per
                // cache.
                var cacheKeys = _CachedEditableObjects.Keys
                    .Concat(_CachedEditableCollections.Keys)
                    .Concat(_CachedReadOnlyObjects.Keys)
                    .Concat(_CachedReadOnlyCollections.Keys)
                    .Concat(_PropertyGetters.Keys)
                    .Concat(_EnumerablePropertyGetters.Keys)
                    .ToList();

                _CachedReadOnlyObjects.Clear();
                _CachedReadOnlyCollections.Clear();
                _EnumerablePropertyGetters.Clear();
                DisconnectPropertyChangedNotifiers();
                // The keys are copied with ToList because entries are removed while looping; only
                // ids committed by SaveAndFlush survive.
                foreach (var item in _NewObjectIds.Keys.ToList())
                {
                    if (!_PersistedNewObjectIds.ContainsKey(item))
                    {
                        _NewObjectIds.Remove(item);
                    }
                }
                _CachedEditableObjects.Clear();
                _CachedEditableCollections.Clear();

                // Notifications are sent only after every cache is empty, so handlers that read
                // again get fresh loads.
                foreach (var propertyName in cacheKeys)
                {
                    NotifyPropertyChanged(propertyName);
                }

                OnRefresh();
            }
        }

        protected virtual void OnRefresh()
        {
        }

        #endregion

        #region Modification Methods

        #region IsModified

        /// <summary>
        /// The checks stop at the first one that decides: an invalid context counts as modified,
        /// then any untracked editable object, then a failed Save, then the session's own dirty
        /// check. Getting past NewObjectsPresent runs Save through TrySave, which pushes cached
        /// edits into the session and can add entries to _NewObjectIds.
        /// </summary>
        public virtual bool IsModified => !IsNewAndEmpty
            && (!CanSave || NewObjectsPresent || !TrySave() || Session.IsDirty());

        #endregion

        #region IsNewAndEmpty

        /// <summary>
        /// A derived context that returns true here makes IsModified false no matter what is
        /// cached.
        /// </summary>
        public virtual bool IsNewAndEmpty => false;

        #endregion

        #region NewObjectsPresent

        public bool NewObjectsPresent
        {
            get
            {
                // An editable object or collection item the session does not track counts as new.
                // A null entry, such as a missing row from EditSingleOrDefault, is skipped.
                foreach (var pair in _CachedEditableObjects)
                {
                    if (!(pair.Value is null) && !Session.Contains(pair.Value))
                        return true;
                }
                foreach (var collection in _CachedEditableCollections.Values)
                {
                    foreach (var item in collection)
                    {
                        if (!Session.Contains(item))
                            return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Null entries are skipped. Only an object the session did not contain before the call
        /// gets its identifier stored under its property name, and that is the id Create later
        /// reloads by. Nothing here flushes or opens a transaction.
        /// </summary>
        protected void Save()
        {
            foreach (var pair in _CachedEditableObjects)
            {
                if (pair.Value is null)
                    continue;
                if (Session.Contains(pair.Value))
                {
                    Session.SaveOrUpdate(pair.Value);
                }
                else
                {
                    Session.SaveOrUpdate(pair.Value);
                    // The identifier is read after SaveOrUpdate, once the session has taken the
                    // object.
                    _NewObjectIds[pair.Key] = Session.GetIdentifier(pair.Value);
                }
            }
            foreach (var pair in _CachedEditableCollections)
            {
                pair.Value.Save();
            }
        }

        /// <summary>
        /// Any exception becomes false; whatever Save did to the session before failing stays in
        /// place.
        /// </summary>
        protected bool TrySave()
        {
            try
            {
                Save();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region SaveAndFlush

        public bool SaveAndFlush()
        {
            // Checks the session before any event is raised or anything is saved.
            CheckValidSession();
            var beforeCancel = new CancelEventArgs();
            OnSavingBeforeValidation(this, beforeCancel);
            if (CanSave && !beforeCancel.Cancel)
            {
                var afterCancel = new CancelEventArgs();
                OnSavingAfterValidation(this, afterCancel);
                if (!afterCancel.Cancel)
                {
                    // Save, Flush and Commit run in this order, so changes reach the database only
                    // as part of this transaction.
                    using (var transaction = Session.BeginTransaction(IsolationLevel.ReadCommitted))
                    {
                        try
                        {
                            Save();
                            Session.Flush();
                            transaction.Commit();
                            // Ids move to the persisted map only after Commit succeeds, and an id
                            // already persisted under a name is never replaced.
                            foreach (var pair in _NewObjectIds)
                            {
                                if (!_PersistedNewObjectIds.ContainsKey(pair.Key))
                                {
                                    _PersistedNewObjectIds[pair.Key] = pair.Value;
                                }
                            }
                        }
                        catch
                        {
                            // On any failure the session is marked invalid, the transaction is
                            // rolled back and the exception is rethrown. Other contexts are then
                            // not refreshed and Saved is not raised.
                            SessionInvalidated = true;
                            transaction.Rollback();
                            throw;
                        }
                    }
                    // Other contexts refresh before Saved fires; this context itself is not
                    // refreshed by this call.
                    RefreshAllContexts();
                    OnSaved(this, new EventArgs());
                    return true;
                }
            }
            return false;
        }

        #endregion

        #endregion

        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// Subscriptions are stored in the WatcherManager, which also receives every
        /// NotifyPropertyChanged, so all notifications for this context pass through it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _WatcherManager.AddPropertyChanged(value);
            }
            remove
            {
                _WatcherManager.RemovePropertyChanged(value);
            }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            _WatcherManager.NotifyPropertyChanged(propertyName);
        }

        #endregion

        #region AutoRefresh

        private bool _AutoRefresh;

        /// <summary>
        /// Skips itself, contexts with AutoRefresh off, and contexts that report IsModified, so
        /// their unsaved edits are not thrown away. For example, after A saves, a clean B is
        /// refreshed while C with pending edits keeps them. Checking IsModified on another context
        /// runs that context's TrySave.
        /// </summary>
        public void RefreshAllContexts()
        {
            foreach (var context in RegisteredContexts)
            {
                if (context != this && context.AutoRefresh && !context.IsModified)
                {
                    context.Refresh();
                }
            }
        }

        #endregion

        #region ValidationErrors

        /// <summary>
        /// The default reports no errors; derived contexts override it to supply their messages.
        /// </summary>
        public virtual IEnumerable<string> ValidationErrors => Enumerable.Empty<string>();

        /// <summary>
        /// IsValid is an extension on IValidated; IsModified and SaveAndFlush both depend on this
        /// result.
        /// </summary>
        public bool CanSave => this.IsValid();

        /// <summary>
        /// Notifies only when the value actually changes.
        /// </summary>
        public bool AutoRefresh
        {
            get
            {
                return _AutoRefresh;
            }
            set
            {
                if (value != _AutoRefresh)
                {
                    _AutoRefresh = value;
                    NotifyPropertyChanged(nameof(AutoRefresh));
                }
            }
        }

        /// <summary>
        /// Calls base Dispose first, then leaves the registry so later saves elsewhere no longer
        /// refresh this context, then detaches the watcher handlers.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            RegisteredContexts.Remove(this);
            DisconnectPropertyChangedNotifiers();
        }

        #endregion
    }
}
