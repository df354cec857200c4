/*
 * Memoises a query delegate's result per key for the wrapped repository. The first Get for a key
 * runs the delegate, and later calls return the stored value cast to T.
 */
using System;
using System.Collections.Generic;

namespace MelveTec
{
	public class DataRepositoryCache
	{
		private DataRepository _repository;
		private Dictionary<object, object> _cache = new Dictionary<object, object>();

		public DataRepositoryCache(DataRepository repository)
		{
		    _repository = repository;
		}

		public T Get<T>(object key, Func<DataRepository, T> getData)
		{
			if (!_cache.ContainsKey(key))
				_cache[key] = getData(_repository);
			return (T)_cache[key];
		}
	}
}
