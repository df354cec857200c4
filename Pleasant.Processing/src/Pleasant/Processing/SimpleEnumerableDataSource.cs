/*
 * An in-memory data source pair. The factory copies its items into a list once at construction,
 * and every Create returns a new source over that same list. The source exposes the items both
 * typed and untyped and has nothing to release on Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Processing
{
    public class SimpleEnumerableDataSource<T> : IEnumerableDataSource, IDisposable
    {
        private readonly IEnumerable<T> _items;

        public SimpleEnumerableDataSource(IEnumerable<T> items)
        {
            _items = items;
        }

        #region IEnumerableDataSource Members

        public IEnumerable<T> GetTypedData()
        {
            return _items;
        }

        public void Dispose()
        {
        }

        public IEnumerable GetData()
        {
            return GetTypedData();
        }

        #endregion
    }

    public class SimpleEnumerableDataSourceFactory<T> : IEnumerableDataSourceFactory
    {
        private readonly IEnumerable<T> _items;

        public SimpleEnumerableDataSourceFactory(T item)
            : this(new[] { item })
        {
        }

        public SimpleEnumerableDataSourceFactory(IEnumerable<T> items)
        {
            // ToList copies the sequence now, so later changes to the caller's collection are not
            // seen, and a lazy query runs only once.
            _items = items.ToList();
        }

        public IEnumerableDataSource Create()
        {
            return new SimpleEnumerableDataSource<T>(_items);
        }
    }
}
