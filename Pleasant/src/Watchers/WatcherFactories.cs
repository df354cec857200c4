using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Pleasant.Watchers
{
    /// <summary>
    /// Raises Changed when the watched part of an object graph changes.
    /// </summary>
    public interface IWatcher
    {
        event EventHandler<WatcherEventArgs> Changed;
    }

    /// <summary>
    /// Makes watchers for one step of a path (a property, the elements of a collection); the
    /// child factory watches the rest of the path from each value the step reaches.
    /// </summary>
    public interface IWatcherFactory
    {
        IWatcherFactory ChildFactory { get; }

        IWatcher Create(object root);
    }

    /// <summary>
    /// A watcher of one step: it watches its object, and a child watcher on each value the step
    /// reaches, made anew when the step changes.
    /// </summary>
    public abstract class WatcherFactoryBase : IWatcherFactory
    {
        internal IWatcherFactory Child;

        public virtual IWatcherFactory ChildFactory => Child;

        public IWatcher Create(object root) => new StepWatcher(this, root);

        /// <summary>Subscribes onChange to the changes of the step on root, and gives the unsubscribing action.</summary>
        protected abstract Action Subscribe(object root, Action onChange);

        /// <summary>The values that the step reaches from root.</summary>
        protected abstract IEnumerable<object> Values(object root);

        private sealed class StepWatcher : IWatcher
        {
            private readonly WatcherFactoryBase _factory;
            private readonly object _root;
            private EventHandler<WatcherEventArgs> _changed;
            private Action _unsubscribe;
            private List<IWatcher> _children = new List<IWatcher>();

            public StepWatcher(WatcherFactoryBase factory, object root)
            {
                _factory = factory;
                _root = root;
            }

            public event EventHandler<WatcherEventArgs> Changed
            {
                add { if (_changed == null) Attach(); _changed += value; }
                remove { _changed -= value; if (_changed == null) Detach(); }
            }

            private void Attach()
            {
                if (_root == null) return;
                _unsubscribe = _factory.Subscribe(_root, () => { AttachChildren(); Raise(null); });
                AttachChildren();
            }

            private void AttachChildren()
            {
                DetachChildren();
                var childFactory = _factory.ChildFactory;
                if (childFactory == null) return;
                _children = _factory.Values(_root).Where(v => v != null).Select(childFactory.Create).ToList();
                _children.ForEach(c => c.Changed += OnChildChanged);
            }

            private void DetachChildren()
            {
                _children.ForEach(c => c.Changed -= OnChildChanged);
                _children = new List<IWatcher>();
            }

            private void Detach()
            {
                _unsubscribe?.Invoke();
                _unsubscribe = null;
                DetachChildren();
            }

            private void OnChildChanged(object sender, WatcherEventArgs e) => Raise(e);

            private void Raise(WatcherEventArgs inner) => _changed?.Invoke(this, new WatcherEventArgs(_root, inner));
        }
    }

    /// <summary>
    /// Watches a property of an INotifyPropertyChanged object.
    /// </summary>
    public class PropertyWatcherFactory : WatcherFactoryBase
    {
        private readonly string _propertyName;

        public PropertyWatcherFactory(string propertyName) : this(propertyName, null) { }

        public PropertyWatcherFactory(string propertyName, IWatcherFactory childFactory)
        {
            _propertyName = propertyName;
            Child = childFactory;
        }

        protected override Action Subscribe(object root, Action onChange)
        {
            if (!(root is INotifyPropertyChanged notifying)) return null;
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _propertyName) onChange();
            };
            notifying.PropertyChanged += handler;
            return () => notifying.PropertyChanged -= handler;
        }

        protected override IEnumerable<object> Values(object root)
        {
            var property = TypeDescriptor.GetProperties(root)[_propertyName];
            if (property != null) return new[] { property.GetValue(root) };
            // A non-public property, which may be declared on a base class.
            for (var type = root.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetProperty(_propertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null) return new[] { info.GetValue(root) };
            }
            throw new ArgumentException(root.GetType().FullName + " has no property " + _propertyName);
        }
    }

    /// <summary>
    /// Watches the elements of an INotifyCollectionChanged collection.
    /// </summary>
    public class CollectionWatcherFactory : WatcherFactoryBase
    {
        protected override Action Subscribe(object root, Action onChange)
        {
            if (!(root is INotifyCollectionChanged collection)) return null;
            NotifyCollectionChangedEventHandler handler = (s, e) => onChange();
            collection.CollectionChanged += handler;
            return () => collection.CollectionChanged -= handler;
        }

        protected override IEnumerable<object> Values(object root) => ((IEnumerable)root).Cast<object>();
    }

    /// <summary>
    /// Builds a chain of watcher factories, one step after another, from a root object.
    /// </summary>
    public class WatchedObject
    {
        private WatcherFactoryBase _last;

        public WatchedObject(object root)
        {
            Root = root;
        }

        public object Root { get; private set; }

        /// <summary>The factory of the first step; it makes watchers for the whole chain.</summary>
        public IWatcherFactory WatcherFactory { get; private set; }

        /// <summary>Adds a step at the end of the chain.</summary>
        public WatchedObject AddWatcherFactory(WatcherFactoryBase factory)
        {
            if (_last == null) WatcherFactory = factory;
            else _last.Child = factory;
            _last = factory;
            return this;
        }

        /// <summary>A watcher of the chain on the root.</summary>
        public IWatcher Create() => WatcherFactory.Create(Root);
    }
}
