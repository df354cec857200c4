using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Pleasant.Watchers
{
    /// <summary>
    /// An object whose change notifications and computed properties go through a WatcherManager.
    /// The public members are virtual, as NHibernate's lazy proxies of records need.
    /// </summary>
    public abstract class WatcherBase : INotifyPropertyChanged
    {
        private readonly WatcherManager _watcherManager;

        protected WatcherBase()
        {
            // Created in the base constructor, which runs before any derived constructor body, so
            // Getter and RegisterForNotify already work there.
            _watcherManager = new WatcherManager(this);
        }

        /// <summary>
        /// There is no backing field here; add and remove both go to this instance's manager.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            add { _watcherManager.AddPropertyChanged(value); }
            remove { _watcherManager.RemovePropertyChanged(value); }
        }

        public virtual void NotifyPropertyChanged(string propertyName) => _watcherManager.NotifyPropertyChanged(propertyName);

        protected T Getter<T>(Expression<Func<T>> property, Expression<Func<T>> expression) => _watcherManager.Getter(property, expression);

        protected IEnumerable<T> Getter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> expression) =>
            _watcherManager.Getter(property, expression);

        protected void RegisterForNotify(string destinationProperty, params string[] sourceWatchers) =>
            _watcherManager.RegisterForNotify(destinationProperty, sourceWatchers);

        protected void RegisterForNotify(EventHandler<WatcherEventArgs> changedDelegate, params string[] sourceWatchers) =>
            _watcherManager.RegisterForNotify(changedDelegate, sourceWatchers);
    }
}
