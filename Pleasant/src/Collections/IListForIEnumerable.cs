using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Pleasant.Collections
{
	/// <summary>
	/// Shows an observable sequence that is no list as a read-only list (a grid's view needs an
	/// IList), passing on the sequence's change notifications.
	/// </summary>
	public class IListForIEnumerable<T> : IList, IEnumerable<T>, INotifyCollectionChanged
	{
		private readonly IEnumerable<T> _source;

		public IListForIEnumerable(IEnumerable<T> source)
		{
			// The source must also implement INotifyCollectionChanged, or the cast throws; its
			// events are raised again with this list as the sender.
			_source = source;
			((INotifyCollectionChanged)source).CollectionChanged += (sender, e) => CollectionChanged?.Invoke(this, e);
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public object this[int index]
		{
			// ElementAt and Count walk the sequence unless it is a list, so each index or count
			// can cost a full pass.
			get { return _source.ElementAt(index); }
			set { throw new NotSupportedException(); }
		}

		public int Count { get { return _source.Count(); } }
		public bool IsReadOnly { get { return true; } }
		/// <summary>
		/// The size is not fixed, because the source may grow or shrink as its change events
		/// report.
		/// </summary>
		public bool IsFixedSize { get { return false; } }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return this; } }

		public int IndexOf(object value)
		{
			int index = 0;
			foreach (T item in _source)
			{
				if (Equals(item, value))
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		public bool Contains(object value) { return IndexOf(value) >= 0; }

		public void CopyTo(Array array, int index)
		{
			foreach (T item in _source)
			{
				// There is no bounds check here; Array.SetValue throws once index passes the end
				// of the array.
				array.SetValue(item, index++);
			}
		}

		public int Add(object value) { throw new NotSupportedException(); }
		public void Clear() { throw new NotSupportedException(); }
		public void Insert(int index, object value) { throw new NotSupportedException(); }
		public void Remove(object value) { throw new NotSupportedException(); }
		public void RemoveAt(int index) { throw new NotSupportedException(); }

		public IEnumerator<T> GetEnumerator() { return _source.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
