using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using NHibernate.Collection;
using NHibernate.Collection.Generic;
using NHibernate.Engine;
using NHibernate.Persister.Collection;
using NHibernate.UserTypes;

namespace SelviTia.Support.Wpf
{
    /// <summary>
    /// Base of the NHibernate collection types that keep a mapped relation an IObservableList:
    /// an unsaved entity holds an ObservableList, which NHibernate wraps in the matching
    /// persistent collection below.
    /// </summary>
    public abstract class ObservableCollectionTypeBase<T> : IUserCollectionType
    {
        /// <summary>
        /// An empty persistent collection that NHibernate fills when loading.
        /// </summary>
        public abstract IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister);
        /// <summary>
        /// Wraps an unsaved entity's plain list when the entity is saved.
        /// </summary>
        public abstract IPersistentCollection Wrap(ISessionImplementor session, object collection);

        /// <summary>
        /// The size hint is ignored; a new entity gets a plain ObservableList.
        /// </summary>
        public object Instantiate(int anticipatedSize)
        {
            return new ObservableList<T>();
        }

        public IEnumerable GetElements(object collection)
        {
            return (IEnumerable)collection;
        }

        public bool Contains(object collection, object entity)
        {
            // Throws InvalidCastException when entity is not a T.
            return ((IList<T>)collection).Contains((T)entity);
        }

        public object IndexOf(object collection, object entity)
        {
            return ((IList<T>)collection).IndexOf((T)entity);
        }

        public object ReplaceElements(object original, object target, ICollectionPersister persister, object owner, IDictionary copyCache, ISessionImplementor session)
        {
            // Elements are copied first, since original and target can be the same list, and
            // clearing target would then empty the source.
            var elements = ((IEnumerable)original).Cast<object>().ToList();
            var result = (IList<T>)target;
            result.Clear();
            foreach (var element in elements)
                result.Add((T)persister.ElementType.Replace(element, null, session, owner, copyCache));
            return result;
        }
    }

    public class ObservableBagType<T> : ObservableCollectionTypeBase<T>
    {
        public override IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister)
        {
            return new PersistentObservableBag<T>(session);
        }

        public override IPersistentCollection Wrap(ISessionImplementor session, object collection)
        {
            // A bag accepts any sequence. The list type below needs an IList<T>, whose order it
            // keeps.
            return new PersistentObservableBag<T>(session, (IEnumerable<T>)collection);
        }
    }

    public class ObservableIdentifierBagType<T> : ObservableCollectionTypeBase<T>
    {
        public override IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister)
        {
            return new PersistentObservableIdentifierBag<T>(session);
        }

        public override IPersistentCollection Wrap(ISessionImplementor session, object collection)
        {
            return new PersistentObservableIdentifierBag<T>(session, (IEnumerable<T>)collection);
        }
    }

    public class ObservableListType<T> : ObservableCollectionTypeBase<T>
    {
        public override IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister)
        {
            return new PersistentObservableList<T>(session);
        }

        public override IPersistentCollection Wrap(ISessionImplementor session, object collection)
        {
            return new PersistentObservableList<T>(session, (IList<T>)collection);
        }
    }

    // The persistent collections re-implement IList<T> through IObservableList<T>, so each edit
    // made through the interface goes to NHibernate's collection and then raises CollectionChanged.

    [Serializable]
    public class PersistentObservableBag<T> : PersistentGenericBag<T>, IObservableList<T>
    {
        public PersistentObservableBag(ISessionImplementor session) : base(session) { }
        public PersistentObservableBag(ISessionImplementor session, IEnumerable<T> items) : base(session, items) { }

        /// <summary>
        /// Subscribers are not serialized. After deserialization the event is null, which Changed
        /// allows for.
        /// </summary>
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        void Changed()
        {
            // Always raises Reset, without the changed items, so listeners must read the whole
            // list again.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// These members hide the base ones. Calls through IObservableList&lt;T&gt; or
        /// IList&lt;T&gt; reach them, but a call on a PersistentGenericBag&lt;T&gt; reference goes
        /// to the base and raises nothing.
        /// </summary>
        public new T this[int index] { get { return base[index]; } set { base[index] = value; Changed(); } }
        public new void Add(T item) { base.Add(item); Changed(); }
        /// <summary>
        /// Raises one Reset for the whole range. The snapshot allows items drawn lazily from this
        /// list.
        /// </summary>
        public void AddRange(IEnumerable<T> items) { foreach (var item in items.ToList()) base.Add(item); Changed(); }
        public new void Insert(int index, T item) { base.Insert(index, item); Changed(); }
        /// <summary>
        /// Raised only when an item was removed.
        /// </summary>
        public new bool Remove(T item) { if (!base.Remove(item)) return false; Changed(); return true; }
        public new void RemoveAt(int index) { base.RemoveAt(index); Changed(); }
        public new void Clear() { base.Clear(); Changed(); }
    }

    /// <summary>
    /// Same as the bag, over NHibernate's identifier bag.
    /// </summary>
    [Serializable]
    public class PersistentObservableIdentifierBag<T> : PersistentIdentifierBag<T>, IObservableList<T>
    {
        public PersistentObservableIdentifierBag(ISessionImplementor session) : base(session) { }
        public PersistentObservableIdentifierBag(ISessionImplementor session, IEnumerable<T> items) : base(session, items) { }

        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        void Changed()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public new T this[int index] { get { return base[index]; } set { base[index] = value; Changed(); } }
        public new void Add(T item) { base.Add(item); Changed(); }
        public void AddRange(IEnumerable<T> items) { foreach (var item in items.ToList()) base.Add(item); Changed(); }
        public new void Insert(int index, T item) { base.Insert(index, item); Changed(); }
        public new bool Remove(T item) { if (!base.Remove(item)) return false; Changed(); return true; }
        public new void RemoveAt(int index) { base.RemoveAt(index); Changed(); }
        public new void Clear() { base.Clear(); Changed(); }
    }

    /// <summary>
    /// Same as the bag, over NHibernate's indexed list.
    /// </summary>
    [Serializable]
    public class PersistentObservableList<T> : PersistentGenericList<T>, IObservableList<T>
    {
        public PersistentObservableList(ISessionImplementor session) : base(session) { }
        public PersistentObservableList(ISessionImplementor session, IList<T> items) : base(session, items) { }

        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        void Changed()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public new T this[int index] { get { return base[index]; } set { base[index] = value; Changed(); } }
        public new void Add(T item) { base.Add(item); Changed(); }
        public void AddRange(IEnumerable<T> items) { foreach (var item in items.ToList()) base.Add(item); Changed(); }
        public new void Insert(int index, T item) { base.Insert(index, item); Changed(); }
        public new bool Remove(T item) { if (!base.Remove(item)) return false; Changed(); return true; }
        public new void RemoveAt(int index) { base.RemoveAt(index); Changed(); }
        public new void Clear() { base.Clear(); Changed(); }
    }
}
