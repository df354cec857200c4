/*
 * Holds a fixed set of record ids, given as one id, a sequence of ids, or the records themselves.
 * Each Create call returns a new DbObjectEnumerableDataSource over those same ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;

namespace Pleasant.Processing
{
    public partial class DbObjectEnumerableDataSourceFactory<T> : IEnumerableDataSourceFactory
        where T : class, IModellerRecordBase
    {
        private readonly IEnumerable<Guid> _ids;

        public DbObjectEnumerableDataSourceFactory(Guid id)
            : this(new[] {id})
        {
        }

        public DbObjectEnumerableDataSourceFactory(IEnumerable<Guid> ids)
        {
            // Materialized so later Create calls all see the same ids, even when the caller passed
            // a lazy sequence such as the Select over records.
            this._ids = ids.ToList();
            // A single empty Guid anywhere in the set rejects the whole set.
            if (ids.Any(id => id == Guid.Empty))
            {
                throw new Exception("All DbObject Ids must be non-empty");
            }
        }

        /// <summary>
        /// The cast sends the array to the IEnumerable&lt;T&gt; constructor, which maps records to
        /// their Id values.
        /// </summary>
        public DbObjectEnumerableDataSourceFactory(T item)
            : this((IEnumerable<T>) new[] {item})
        {
        }

        public DbObjectEnumerableDataSourceFactory(IEnumerable<T> items)
            : this(items.Select(item => item.Id))
        {
        }

        #region IDataSourceFactory Members
        public IEnumerableDataSource Create()
        {
            return new DbObjectEnumerableDataSource<T>(_ids);
        }
        #endregion
    }
}
