using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Pleasant.Watchers
{
    /// <summary>
    /// Base of objects with watched, computed properties: PropertyChanged, the getters and the
    /// notification registrations all go through one WatcherManager owned by the object. The
    /// public members are virtual, as NHibernate's lazy proxies of records need.
    /// </summary>
    public abstract class WatcherBase : INotifyPropertyChanged
    {
        private readonly WatcherManager _watcherManager;

        protected WatcherBase()
        {
            _watcherManager = new WatcherManager(this);
        }

        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            add { _watcherManager.AddPropertyChanged(value); }
            remove { _watcherManager.RemovePropertyChanged(value); }
        }

        public virtual void NotifyPropertyChanged(string propertyName)
        {
            _watcherManager.NotifyPropertyChanged(propertyName);
        }

        protected IEnumerable<T> Getter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> expression)
        {
            return _watcherManager.Getter(property, expression);
        }

        protected T Getter<T>(Expression<Func<T>> property, Expression<Func<T>> expression)
        {
            return _watcherManager.Getter(property, expression);
        }

        protected void RegisterForNotify(string destinationProperty, params string[] sourceWatchers)
        {
            _watcherManager.RegisterForNotify(destinationProperty, sourceWatchers);
        }

        protected void RegisterForNotify(EventHandler<WatcherEventArgs> changedDelegate, params string[] sourceWatchers)
        {
            _watcherManager.RegisterForNotify(changedDelegate, sourceWatchers);
        }
    }
}
