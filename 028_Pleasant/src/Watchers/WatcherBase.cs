using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Pleasant.Watchers
{
    /// <summary>
    /// Base for objects that notify property changes through a WatcherManager and offer computed
    /// getters that notify when their sources change.
    /// </summary>
    public class WatcherBase : INotifyPropertyChanged
    {
        private readonly WatcherManager _WatcherManager;

        public WatcherBase()
        {
            _WatcherManager = new WatcherManager(this);
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _WatcherManager.AddPropertyChanged(value); }
            remove { _WatcherManager.RemovePropertyChanged(value); }
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            _WatcherManager.NotifyPropertyChanged(propertyName);
        }

        protected void RegisterForNotify(string destinationProperty, params string[] sourceWatchers)
        {
            _WatcherManager.RegisterForNotify(destinationProperty, sourceWatchers);
        }

        public IEnumerable<T> Getter<T>(Expression<Func<IEnumerable<T>>> property, Expression<Func<IEnumerable<T>>> expression)
        {
            return _WatcherManager.Getter(property, expression);
        }

        public T Getter<T>(Expression<Func<T>> property, Expression<Func<T>> expression)
        {
            return _WatcherManager.Getter(property, expression);
        }
    }
}
