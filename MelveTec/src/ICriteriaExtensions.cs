/*
 * Adds LINQ-style Single and First helpers to NHibernate criteria queries; SingleOrNew falls back
 * to a factory, by default EntityFactory.Create, when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using SelviTia.Support;

namespace MelveTec
{
	public static class ICriteriaExtensions
	{
		public static T SingleOrDefault<T>(this ICriteria query)
		{
			return query.UniqueResult<T>();
		}

		public static T Single<T>(this ICriteria query)
		{
			// Fetching at most two rows is enough for Single to tell one match from several.
			return query.SetMaxResults(2).List<T>().Single();
		}

		public static T SingleOrNew<T>(this ICriteria query) where T : class
		{
			return query.SingleOrNew(EntityFactory.Create<T>);
		}
		public static T SingleOrNew<T>(this ICriteria query, Func<T> factory) where T : class
		{
			T obj = query.SingleOrDefault<T>();
			if (obj == null)
				obj = factory();
			return obj;
		}

		public static T First<T>(this ICriteria query)
		{
			return query.SetMaxResults(1).List<T>().First();
		}

		public static T FirstOrDefault<T>(this ICriteria query)
		{
			// The one-row limit keeps UniqueResult from failing when several rows would match.
			return query.SetMaxResults(1).UniqueResult<T>();
		}
	}
}
