/*
 * Base for ActiveRecord entities that stores a RecordState value and routes property-change
 * notification through a per-instance WatcherManager. Subscriptions, notifications, dependency
 * registrations and the computed getters are all handed to that manager. The NHibernate load
 * events bracket each load: the pre-load handler sets Loading, and the post-load handler raises a
 * notification for every public instance property of the loaded entity's type and then clears
 * Loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using Castle.ActiveRecord;
using Castle.Core;
using Castle.Core.Interceptor;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Event;
using NHibernate.Type;
using Pleasant.Watchers;
using System.Xml.Serialization;
using Pleasant.Extensions;
using SelviTia.Support;

namespace MelveTec
{
    public abstract class CommonRecordBase : ActiveRecordBase, IActiveRecordBase, INotifyPropertyChanged
    {
        public const string RecordStateProperty = "RecordState";
        private RecordState _RecordState;
        /// <summary>
        /// Created in the constructor and kept for the life of the instance; every notification and
        /// registration in this class goes through it.
        /// </summary>
        private readonly WatcherManager watcherManager;

        protected CommonRecordBase()
        {
            watcherManager = new WatcherManager(this);
        }

        /// <summary>
        /// Mapped as a non-null column with default 0; the setter notifies on every assignment,
        /// even when the value does not change.
        /// </summary>
        [Property(NotNull = true, Default = "0")]
        public virtual RecordState RecordState
        {
            get { return _RecordState; }
            set
            {
                _RecordState = value;
                NotifyPropertyChanged(RecordStateProperty);
            }
        }


        public virtual void Hide()
        {
            // ORs in the Hidden flag and keeps any flags already set; because it assigns through
            // the property, a RecordState notification is raised.
            RecordState |= RecordState.Hidden;
        }
        /// <summary>
        /// Handlers are stored in the WatcherManager rather than in a compiler-generated delegate
        /// field, so the manager decides when subscribers are called.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            add { watcherManager.AddPropertyChanged(value); }
            remove { watcherManager.RemovePropertyChanged(value); }
        }

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            watcherManager.NotifyPropertyChanged(propertyName);
        }

        /// <summary>
        /// Shared across all instances and threads; filled lazily per entity type under a lock.
        /// </summary>
        private static readonly Dictionary<Type, PropertyInfo[]> propertiesCache = new Dictionary<Type, PropertyInfo[]>();

        protected internal virtual void OnPreLoadEvent(PreLoadEvent e)
        {
            Loading = true;
        }

        /// <summary>
        /// The property list comes from e.Entity's runtime type and is cached per type under the
        /// lock, so each type is reflected once; notifications are raised after the lock is
        /// released and go to this instance's manager.
        /// </summary>
        protected internal virtual void OnPostLoadEvent(PostLoadEvent e)
        {
            PropertyInfo[] properties;
            lock (propertiesCache)
            {
                if (!propertiesCache.TryGetValue(e.Entity.GetType(), out properties))
                {
                    properties = e.Entity.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    propertiesCache[e.Entity.GetType()] = properties;
                }
            }

            foreach (PropertyInfo propertyInfo in properties)
            {
                NotifyPropertyChanged(propertyInfo.Name);
            }

            Loading = false;
        }

        /// <summary>
        /// True between OnPreLoadEvent and the end of OnPostLoadEvent; if a notification handler
        /// throws during post-load, it stays true.
        /// </summary>
        protected virtual bool Loading { get; private set; }


        protected virtual void RegisterForNotify(string destinationProperty, params string[] sourceWatchers)
        {
            watcherManager.RegisterForNotify(destinationProperty, sourceWatchers);
        }

        protected virtual void RegisterForNotify(EventHandler<WatcherEventArgs> changedDelegate, params string[] sourceWatchers)
        {
            watcherManager.RegisterForNotify(changedDelegate, sourceWatchers);
        }


        /// <summary>
        /// Both Getter overloads pass the property expression and the value expression to the
        /// manager and return what it produces; this overload is chosen for collection-valued
        /// properties.
        /// </summary>
        public virtual IEnumerable<T> Getter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> expression)
        {
            return watcherManager.Getter(property, expression);
        }

        public virtual T Getter<T>(Expression<Func<T>> property, Expression<Func<T>> expression)
        {
            return watcherManager.Getter(property, expression);
        }

        /// <summary>
        /// Passes the refresh period and the enabled condition to the manager for a property that
        /// reports the current time.
        /// </summary>
        public virtual DateTimeOffset DateTimeOffsetNowGetter(Expression<Func<DateTimeOffset>> property, long period, Expression<Func<bool>> enabledExpression)
        {
            return watcherManager.DateTimeOffsetNowGetter(property, period, enabledExpression);
        }
    }
}
