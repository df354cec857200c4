using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace SelviTia.Support.Wpf
{
    /// <summary>
    /// Shows an IObservableList of TIn as one of TOut, where TIn items are also TOut; items added
    /// here must be TIn.
    /// </summary>
    public class CastingObservableListWrapper<TOut, TIn> : IObservableList<TOut>
    {
        readonly IObservableList<TIn> _inner;

        public CastingObservableListWrapper(IObservableList<TIn> inner)
        {
            _inner = inner;
        }

        /// <summary>
        /// Handlers attach to the inner list, so they get it as sender and TIn items in the event
        /// arguments.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _inner.CollectionChanged += value; }
            remove { _inner.CollectionChanged -= value; }
        }

        /// <summary>
        /// Throws InvalidCastException for an item that is not TIn.
        /// </summary>
        static TIn In(TOut item) { return (TIn)(object)item; }
        static TOut Out(TIn item) { return (TOut)(object)item; }

        public TOut this[int index]
        {
            get { return Out(_inner[index]); }
            set { _inner[index] = In(value); }
        }

        public int Count { get { return _inner.Count; } }
        public bool IsReadOnly { get { return _inner.IsReadOnly; } }
        public void Add(TOut item) { _inner.Add(In(item)); }
        public void AddRange(IEnumerable<TOut> items) { _inner.AddRange(items.Select(In)); }
        public void Insert(int index, TOut item) { _inner.Insert(index, In(item)); }
        /// <summary>
        /// The type test makes any item that is not TIn, null included, give false or -1 instead of
        /// throwing.
        /// </summary>
        public bool Remove(TOut item) { return item is TIn && _inner.Remove(In(item)); }
        public void RemoveAt(int index) { _inner.RemoveAt(index); }
        public void Clear() { _inner.Clear(); }
        public bool Contains(TOut item) { return item is TIn && _inner.Contains(In(item)); }
        public int IndexOf(TOut item) { return item is TIn ? _inner.IndexOf(In(item)) : -1; }
        /// <summary>
        /// An array that is too short throws IndexOutOfRangeException partway through, after the
        /// earlier slots are written.
        /// </summary>
        public void CopyTo(TOut[] array, int arrayIndex) { foreach (var item in _inner) array[arrayIndex++] = Out(item); }
        public IEnumerator<TOut> GetEnumerator() { return _inner.Select(Out).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
