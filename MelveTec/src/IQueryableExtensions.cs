/*
 * Adds SingleOrNew and List to LINQ queryables; SingleOrNew uses LINQ SingleOrDefault, so several
 * matches still throw, and a factory builds the fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using SelviTia.Support;

namespace MelveTec
{
	public static class IQueryableExtensions
	{
		public static T SingleOrNew<T>(this IQueryable<T> query) where T : class
		{
			return query.SingleOrNew(EntityFactory.Create<T>);
		}
		public static T SingleOrNew<T>(this IQueryable<T> query, Func<T> factory) where T : class
		{
			T obj = query.SingleOrDefault();
			if (obj == null)
				obj = factory();
			return obj;
		}

		public static IList<T> List<T>(this IQueryable<T> query)
		{
			return query.ToList();			
		}
	}
}
