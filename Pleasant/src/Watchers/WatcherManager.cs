/*
 * Caches per-property Obtics value providers for an owner object and turns their changes into
 * PropertyChanged notifications sent with the owner as sender. Getter methods build a provider the
 * first time a property name is seen and record its change handler. The handlers are attached to
 * the recorded providers only while something listens: they go "hot" on the first
 * AddPropertyChanged and "cold" once RemovePropertyChanged finds no outside listener left. A
 * per-thread stack of managers busy wiring providers marks subscriptions that arrive meanwhile as
 * internal and links the managers, so listening is traced across chains of them. RegisterForNotify
 * forwards named watchers' changes to a property or a delegate.
 */
using Obtics;
using Obtics.Collections;
using Obtics.Values;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Pleasant.Watchers
{
    public class WatcherManager
    {
        /// <summary>
        /// Object whose properties this manager serves; it is the sender of every notification and
        /// the source passed to WatcherCache and Watcher.Create.
        /// </summary>
        public INotifyPropertyChanged Owner { get; private set; }

        /// <summary>
        /// Cascaded sequence per property name, built on the first Getter call for that name and
        /// returned unchanged afterwards.
        /// </summary>
        private readonly Dictionary<string, IEnumerable> _EnumerablePropertyGetters = new Dictionary<string, IEnumerable>();
        /// <summary>
        /// Value provider per property name, typed object because each entry has its own T; the
        /// getter that added an entry casts it back.
        /// </summary>
        private readonly Dictionary<string, object> _PropertyGetters = new Dictionary<string, object>();
        /// <summary>
        /// Current ObservableCollection copy per property name; a change of the source replaces the
        /// entry with a new collection instead of editing the old one.
        /// </summary>
        private readonly Dictionary<string, IEnumerable> _TemporaryLists = new Dictionary<string, IEnumerable>();
        /// <summary>
        /// One notifier per property name, shared by all getters using that name, so its single
        /// PropertyChangedHandler is what gets attached and detached.
        /// </summary>
        private readonly Dictionary<string, PropertyChangedNotifier> _PropertyChangedNotifiers = new Dictionary<string, PropertyChangedNotifier>();

        /// <summary>
        /// Handler recorded for each provider, so the later bulk attach and detach use the exact
        /// instance registered.
        /// </summary>
        private Dictionary<IValueProvider, PropertyChangedEventHandler> _ValueProviderHandlers = new Dictionary<IValueProvider, PropertyChangedEventHandler>();
        /// <summary>
        /// Property name per provider, used only to name the property in deadlock errors.
        /// </summary>
        private Dictionary<IValueProvider, string> _ValueProviderPropertyNames = new Dictionary<IValueProvider, string>();
        /// <summary>
        /// Source watcher names already wired to each destination property; a name is subscribed at
        /// most once per destination across all calls.
        /// </summary>
        private Dictionary<string, HashSet<string>> _RegisteredProperties = new Dictionary<string, HashSet<string>>();
        /// <summary>
        /// Source watcher names already wired to each delegate, keyed by delegate equality, so
        /// repeated registrations do not add a second subscription.
        /// </summary>
        private Dictionary<EventHandler<WatcherEventArgs>, HashSet<string>> _RegisteredDelegates = new Dictionary<EventHandler<WatcherEventArgs>, HashSet<string>>();

        /// <summary>
        /// Handlers added while no manager on this thread was wiring providers.
        /// </summary>
        private PropertyChangedEventHandler _externalPropertyChangedHandlers;
        /// <summary>
        /// Handlers added while another manager was wiring its providers; when deciding to go cold
        /// they do not count by themselves, and the manager that added them is followed instead.
        /// </summary>
        private PropertyChangedEventHandler _internalPropertyChangedHandlers;
        /// <summary>
        /// Managers that were on top of the activation stack when an internal handler was added,
        /// one entry per addition; AnyExternalWatchers follows them to see whether an outside
        /// listener still depends on this manager.
        /// </summary>
        private List<WatcherManager> _watchingWatcherManagers = new List<WatcherManager>();

        /// <summary>
        /// True during a bulk attach or detach, so a nested AddPropertyChanged or
        /// RemovePropertyChanged on this manager does not start another pass.
        /// </summary>
        private bool _settingUpHandlers;

        /// <summary>
        /// Stack of managers currently attaching or reading providers on this thread; it starts as
        /// null on every thread and is created in PushWatcherManager.
        /// </summary>
        [ThreadStatic]
        private static Stack<WatcherManager> _activatingWatcherManagers;

        public WatcherManager(INotifyPropertyChanged owner)
        {
            this.Owner = owner;
        }

        /// <summary>
        /// Returns a cascaded sequence for the property named by the body of property, which must
        /// be a member access such as () =&gt; Items or the cast throws. expression is read only on
        /// the first call for that name, and no PropertyChanged handler is recorded for it, so it
        /// never takes part in hot or cold switching.
        /// </summary>
        public IEnumerable<T> Getter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> expression)
        {
            string propertyName = ((MemberExpression)property.Body).Member.Name;
            if (!_EnumerablePropertyGetters.ContainsKey(propertyName))
            {
                _EnumerablePropertyGetters[propertyName] = (IEnumerable)ValueProvider.Cascade(WatcherCache.GetValueProvider(this.Owner, propertyName, expression));
            }

            return (IEnumerable<T>)_EnumerablePropertyGetters[propertyName];
        }

        /// <summary>
        /// Returns the current value for the named property, creating its notifier and provider on
        /// first use; later calls only read the stored provider and ignore expression. The stored
        /// entry must have been made with the same T, or the cast on the later path throws.
        /// </summary>
        public T Getter<T>(Expression<Func<T>> property, Expression<Func<T>> expression)
        {
            string propertyName = ((MemberExpression)property.Body).Member.Name;
            if (!_PropertyChangedNotifiers.ContainsKey(propertyName))
            {
                _PropertyChangedNotifiers[propertyName] = new PropertyChangedNotifier(() => 
                {
                    NotifyPropertyChanged(propertyName);
                });
            }

            T value;
            if (!_PropertyGetters.ContainsKey(propertyName))
            {
                var valueProvider = WatcherCache.GetValueProvider(this.Owner, propertyName, expression);
                _PropertyGetters[propertyName] = valueProvider;

                // This value is read before subscribing; if AddValueProviderHandler attaches the
                // handler because someone already listens, it reads the value again after
                // subscribing, and that read wins.
                value = valueProvider.Value;
                Tuple<bool, T> tuple = AddValueProviderHandler(valueProvider, _PropertyChangedNotifiers[propertyName].PropertyChangedHandler, propertyName);
                if (tuple.Item1)
                {
                    value = tuple.Item2;
                }
            }
            else
            {
                value = ((IValueProvider<T>)_PropertyGetters[propertyName]).Value;
            }

            return value;
        }

        /// <summary>
        /// Always returns DateTimeOffset.Now at the time of the call. The provider built on first
        /// use from enabledExpression and period is never read for the result; it is only attached
        /// so its changes raise PropertyChanged for this property, making listeners fetch the clock
        /// again.
        /// </summary>
        public DateTimeOffset DateTimeOffsetNowGetter(Expression<Func<DateTimeOffset>> property, long period, Expression<Func<bool>> enabledExpression)
        {
            string propertyName = ((MemberExpression)property.Body).Member.Name;
            if (!_PropertyChangedNotifiers.ContainsKey(propertyName))
            {
                _PropertyChangedNotifiers[propertyName] = new PropertyChangedNotifier(() => 
                {
                    NotifyPropertyChanged(propertyName);
                });
            }

            if (!_PropertyGetters.ContainsKey(propertyName))
            {
                IValueProvider<bool> enabledValueProvider = WatcherCache.GetValueProvider(this.Owner, propertyName, enabledExpression);
                IValueProvider<DateTimeOffset> valueProvider = new WatcherDateTimeOffset(enabledValueProvider, period);
                _PropertyGetters[propertyName] = valueProvider;

                // The returned value is not needed here, because the result comes from the clock.
                AddValueProviderHandler(valueProvider, _PropertyChangedNotifiers[propertyName].PropertyChangedHandler, propertyName);
            }

            return DateTimeOffset.Now;
        }

        /// <summary>
        /// Returns an ObservableCollection copy of the items, built on first use. When the source
        /// changes, a new copy replaces the stored one and PropertyChanged is raised, so callers
        /// must fetch the list again; a list returned earlier is not updated.
        /// </summary>
        public IList<T> TemporaryListGetter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> itemsExpression)
        {
            string propertyName = ((MemberExpression)property.Body).Member.Name;
            if (!_PropertyChangedNotifiers.ContainsKey(propertyName))
            {
                _PropertyChangedNotifiers[propertyName] = new PropertyChangedNotifier(() => 
                {
                    NotifyPropertyChanged(propertyName);
                });
            }

            if (!_TemporaryLists.ContainsKey(propertyName))
            {
                IValueProvider<IEnumerable<T>> valueProvider = WatcherCache.GetValueProvider(this.Owner, propertyName, itemsExpression);
                // The ObservableCollection constructor copies the items and throws if the source
                // value is null.
                _TemporaryLists[propertyName] = new System.Collections.ObjectModel.ObservableCollection<T>(valueProvider.Value);
                Tuple<bool, IEnumerable<T>> tuple = AddValueProviderHandler(valueProvider, (param0, param1) => 
                {
                    _TemporaryLists[propertyName] = new System.Collections.ObjectModel.ObservableCollection<T>(valueProvider.Value);

                    // Raises the change for this property through the same notifier the other
                    // getters use.
                    _PropertyChangedNotifiers[propertyName].PropertyChangedHandler(null, null);
                }, propertyName);
                // When the handler was attached at once, rebuild the copy from the value read
                // after subscribing.
                if (tuple.Item1)
                {
                    _TemporaryLists[propertyName] = new System.Collections.ObjectModel.ObservableCollection<T>(tuple.Item2);
                }
            }

            return (IList<T>)_TemporaryLists[propertyName];
        }

        /// <summary>
        /// Raises PropertyChanged for destinationProperty whenever any named source watcher reports
        /// a change. Names already registered for this destination are skipped, even across calls:
        /// calling with "A", "B" and then with "B", "C" subscribes A, B and C once each.
        /// </summary>
        public void RegisterForNotify(string destinationProperty, params string[] sourceWatchers)
        {
            /// Force the allocation of the closure before defining it, so we always unsubscribe and subscribe to the same closure.
            EventHandler<WatcherEventArgs> sharedDelegate = null;

            if (!_RegisteredProperties.ContainsKey(destinationProperty))
            {
                _RegisteredProperties[destinationProperty] = new HashSet<string>();
            }

            foreach (string sourceWatcher in sourceWatchers)
            {
                if (!_RegisteredProperties[destinationProperty].Contains(sourceWatcher))
                {
                    _RegisteredProperties[destinationProperty].Add(sourceWatcher);

                    IWatcher watcher = Watcher.Create(this.Owner, sourceWatcher);

                    // Created only when a new source needs it, and then shared by all new sources
                    // of this call.
                    if (sharedDelegate == null)
                    {
                        sharedDelegate = (object param0, WatcherEventArgs param1) =>
                        {
                            NotifyPropertyChanged(destinationProperty);
                        };
                    }

                    watcher.Changed += sharedDelegate;
                }
            }
        }

        /// <summary>
        /// Subscribes changedDelegate to each named watcher once; the per-delegate set makes
        /// repeated names, in this or later calls, no-ops.
        /// </summary>
        public void RegisterForNotify(EventHandler<WatcherEventArgs> changedDelegate, params string[] sourceWatchers)
        {
            if (!_RegisteredDelegates.ContainsKey(changedDelegate))
            {
                _RegisteredDelegates[changedDelegate] = new HashSet<string>();
            }

            foreach (string sourceWatcher in sourceWatchers)
            {
                if (!_RegisteredDelegates[changedDelegate].Contains(sourceWatcher))
                {
                    _RegisteredDelegates[changedDelegate].Add(sourceWatcher);

                    IWatcher watcher = Watcher.Create(this.Owner, sourceWatcher);

                    watcher.Changed += changedDelegate;
                }
            }
        }

        /// <summary>
        /// Projects list into (item, derived value) pairs kept observable by Obtics.
        /// getDerivedExpression is compiled by ExpressionObserver into a function that gives a
        /// provider per item. A second lambda, item =&gt; new Tuple&lt;TItem, TDerived&gt;(item,
        /// getDerived(item).Value), is built and compiled the same way before
        /// ObservableEnumerable.Select applies it. For strings with s =&gt; s.Length, the item "ab"
        /// yields Tuple("ab", 2).
        /// </summary>
        public static IEnumerable<Tuple<TItem, TDerived>> GetTupleCollection<TItem, TDerived>(IEnumerable<TItem> list, Expression<Func<TItem, TDerived>> getDerivedExpression)
        {
            Func<TItem, IValueProvider<TDerived>> getDervived = ExpressionObserver.Compile(getDerivedExpression);
            ParameterExpression item = Expression.Parameter(typeof(TItem), "item");
            // Builds the Tuple constructor call; the derived value is read by applying the
            // get_Value method of IValueProvider<TDerived>, found by reflection, to the result of
            // invoking the compiled function.
            NewExpression newExpr = Expression.New(typeof(Tuple<TItem, TDerived>).GetConstructor(new Type[2]
            {
                typeof (TItem),
                typeof (TDerived)
            }), (Expression)item, (Expression)Expression.Property((Expression)Expression.Invoke((Expression)Expression.Constant((object)getDervived), new Expression[1]
            {
                (Expression) item
            }), typeof(IValueProvider<TDerived>).GetMethod("get_Value", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, (Binder)null, new Type[0], (ParameterModifier[])null)));
            Expression<Func<TItem, Tuple<TItem, TDerived>>> expression = Expression.Lambda<Func<TItem, Tuple<TItem, TDerived>>>((Expression)newExpr, new ParameterExpression[1]
            {
                item
            });
            Func<TItem, IValueProvider<Tuple<TItem, TDerived>>> func = ExpressionObserver.Compile(expression);

            return ObservableEnumerable.Select(list, func);
        }

        /// <summary>
        /// Sends a fresh PropertyChangedEventArgs to external handlers first, then to internal
        /// ones, always with the owner as sender; with no handlers nothing happens.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (_externalPropertyChangedHandlers != null)
            {
                _externalPropertyChangedHandlers(this.Owner, new PropertyChangedEventArgs(propertyName));
            }
            if (_internalPropertyChangedHandlers != null)
            {
                _internalPropertyChangedHandlers(this.Owner, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Adds a PropertyChanged listener. The first listener, when both handler lists are empty
        /// and no pass is running, promotes every recorded provider to hot before the listener is
        /// stored. The listener is then filed as internal if another manager is wiring providers on
        /// this thread, or as external otherwise.
        /// </summary>
        public void AddPropertyChanged(PropertyChangedEventHandler handler)
        {
            bool isFirstExternalWatcher = _internalPropertyChangedHandlers == null && _externalPropertyChangedHandlers == null && !_settingUpHandlers;
            if (isFirstExternalWatcher)
            {
                _settingUpHandlers = true;
                // With this manager pushed, subscriptions set off by the attaches and reads below
                // are filed as internal by other managers, which record this one as watching them.
                this.PushWatcherManager();

                // Register the variables to promote them to "hot".
                foreach (IValueProvider valueProvider in _ValueProviderHandlers.Keys)
                {
                    try
                    {
                        ((INotifyPropertyChanged)valueProvider).PropertyChanged += _ValueProviderHandlers[valueProvider];
                        // Reading the value here, while this manager is still pushed, lets any
                        // subscriptions made during its evaluation be classified as internal.
                        object value = valueProvider.Value;
                    }
                    catch (DeadlockException e)
                    {
                        throw new Exception("Deadlock detected by Obtics for property: " + this.Owner.GetType().FullName + "." + _ValueProviderPropertyNames[valueProvider], e);
                    }
                }

                this.PopWatcherManager();
                _settingUpHandlers = false;
            }

            // Example: while manager A wires a provider that reads a property served by this
            // manager, the new handler goes to the internal list and A is added to
            // _watchingWatcherManagers.
            if (_activatingWatcherManagers != null && _activatingWatcherManagers.Count > 0)
            {
                _internalPropertyChangedHandlers += handler;
                _watchingWatcherManagers.Add(_activatingWatcherManagers.Peek());
            }
            else
            {
                _externalPropertyChangedHandlers += handler;
            }
        }

        /// <summary>
        /// Removes a listener from the list it would have been added to under the current stack
        /// state, together with one entry for the watching manager. If no outside listener remains
        /// here or among managers reachable through _watchingWatcherManagers, and no pass is
        /// running, every recorded handler is detached so the providers go cold.
        /// </summary>
        public void RemovePropertyChanged(PropertyChangedEventHandler handler)
        {
            if (_activatingWatcherManagers != null && _activatingWatcherManagers.Count > 0)
            {
                _internalPropertyChangedHandlers -= handler;
                _watchingWatcherManagers.Remove(_activatingWatcherManagers.Peek());
            }
            else
            {
                _externalPropertyChangedHandlers -= handler;
            }

            // A new visited set is used for each check and is filled during the walk.
            bool isLastExternalWatcher = !this.AnyExternalWatchers(new HashSet<WatcherManager>());
            if (isLastExternalWatcher && !_settingUpHandlers)
            {
                _settingUpHandlers = true;
                this.PushWatcherManager();

                // Unregister the variables to demote them to "cold".
                foreach (IValueProvider valueProvider in _ValueProviderHandlers.Keys)
                {
                    ((INotifyPropertyChanged)valueProvider).PropertyChanged -= _ValueProviderHandlers[valueProvider];
                }

                this.PopWatcherManager();
                _settingUpHandlers = false;
            }
        }

        /// <summary>
        /// Depth-first walk that returns true if this manager, or any manager that subscribed to it
        /// directly or through others, has an external handler. If C has an outside listener, B
        /// lists C and A lists B, then A reports true through B and C. The visited set stops
        /// cycles: if A lists B and B lists A and neither has external handlers, A is marked, B
        /// reaches A again, and the result is false.
        /// </summary>
        private bool AnyExternalWatchers(HashSet<WatcherManager> visitedWatcherManagers)
        {
            if (_externalPropertyChangedHandlers != null)
            {
                return true;
            }

            if (!visitedWatcherManagers.Contains(this))
            {
                visitedWatcherManagers.Add(this);

                foreach (WatcherManager watcherManager in _watchingWatcherManagers)
                {
                    if (watcherManager.AnyExternalWatchers(visitedWatcherManagers))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Records the handler and name for the provider; Dictionary.Add throws if the same
        /// provider instance is recorded twice. If any handler is already subscribed to this
        /// manager, it attaches the handler at once and returns true with the value read after
        /// subscribing. Otherwise it returns false with default(T) and leaves attaching to the
        /// first AddPropertyChanged.
        /// </summary>
        private Tuple<bool, T> AddValueProviderHandler<T>(IValueProvider<T> valueProvider, PropertyChangedEventHandler handler, string propertyName)
        {
            var defaultValue = new Tuple<bool, T>(false, default(T));

            /// Ensure we always unregister the same handler as we registered.
            _ValueProviderHandlers.Add(valueProvider, handler);
            _ValueProviderPropertyNames.Add(valueProvider, propertyName);

            /// If the property in question is a watched value, register the handler now
            /// that we have a value getter for it.
            ///
            /// If it is not a watched value, we will register the handlers all at once
            /// once the first watcher is added elsewhere.
            if ((_externalPropertyChangedHandlers != null) || (_internalPropertyChangedHandlers != null))
            {
                this.PushWatcherManager();

                // Providers must implement INotifyPropertyChanged, or the cast below throws
                // InvalidCastException, which is not wrapped.
                try
                {
                    ((INotifyPropertyChanged)valueProvider).PropertyChanged += handler;
                    defaultValue = new Tuple<bool, T>(true, valueProvider.Value);
                }
                catch (DeadlockException e)
                {
                    throw new Exception("Deadlock detected by Obtics for property: " + this.Owner.GetType().FullName + "." + propertyName, e);
                }

                this.PopWatcherManager();
            }

            return defaultValue;
        }

        /// <summary>
        /// Puts this manager on this thread's activation stack, creating the stack the first time
        /// on each thread.
        /// </summary>
        private void PushWatcherManager()
        {
            if (_activatingWatcherManagers == null)
            {
                _activatingWatcherManagers = new Stack<WatcherManager>();
            }
            _activatingWatcherManagers.Push(this);
        }

        /// <summary>
        /// Removes the top entry; calls must pair with PushWatcherManager so that the top is this
        /// manager.
        /// </summary>
        private void PopWatcherManager()
        {
            _activatingWatcherManagers.Pop();
        }
    }
}
