/*
 * Exposes records of type T as an enumerable data source by loading each one from a DataRepository
 * built for T. The repository is created in the constructor and released by Dispose, so
 * enumeration has to happen before disposal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MelveTec;

namespace Pleasant.Processing
{
    public class DbObjectEnumerableDataSource<T> : IEnumerableDataSource
        where T : class, IModellerRecordBase
    {
        private readonly IEnumerable<Guid> _ids;

        private readonly DataRepository _repo;

        public DbObjectEnumerableDataSource(IEnumerable<Guid> ids)
        {
            _ids = ids;
            _repo = new DataRepository(typeof (T));
        }

        public IEnumerable<T> GetTypedData()
        {
            // Lazy: nothing is loaded until enumeration, and each enumeration runs one Single
            // lookup per id again.
            return _ids.Select(id => _repo.Single<T>(id));
        }

        #region IDataSource Members

        public void Dispose()
        {
            _repo.Dispose();
        }

        public IEnumerable GetData()
        {
            return GetTypedData();
        }
        #endregion
    }
}
