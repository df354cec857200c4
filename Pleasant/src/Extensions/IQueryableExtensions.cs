using System;
using System.Linq;
using LinqKit;
using LinqKit.Core;
using Pleasant.Ranges;

namespace Pleasant.Extensions
{
	/// <summary>
	/// Extension methods on <see cref="IQueryable{T}" />.
	/// </summary>
	public static class IQueryableExtensions
	{
		/// <summary>
		/// Adds a filter on a date column to the query.
		/// </summary>
		public static IQueryable<T> Where<T>(this IQueryable<T> query,
			System.Linq.Expressions.Expression<Func<T, DateTimeOffset>> dateExpr,
			DateTimeOffset? startDate, DateTimeOffset? endDate)
		{
			// A null bound becomes MinValue or MaxValue, which the range overload treats as open,
			// so passing both as null adds no filter.
			return query.Where(dateExpr, new DateTimeOffsetRange(startDate ?? DateTimeOffset.MinValue, endDate ?? DateTimeOffset.MaxValue));
		}

		/// <summary>
		/// Adds a filter on a date column to the query.
		/// </summary>
		public static IQueryable<T> Where<T>(this IQueryable<T> query,
			System.Linq.Expressions.Expression<Func<T, DateTimeOffset>> dateExpr,
			DateTimeOffsetRange dateRange)
		{
			// The filters call dateExpr; expanding puts its body in their place for the query provider.
			query = query.AsExpandable();
			// MinValue is the sentinel for no lower bound, so no predicate is added for it.
			if (dateRange.Start > DateTimeOffset.MinValue)
			{
				if (dateRange.StartInclusive)
				{
					query = query.Where(x => dateExpr.Invoke(x) >= dateRange.Start);
				}
				else
				{
					query = query.Where(x => dateExpr.Invoke(x) > dateRange.Start);
				}
			}
			// MaxValue is the sentinel for no upper bound; for example, End = MaxValue adds only
			// the start filter.
			if (dateRange.End < DateTimeOffset.MaxValue)
			{
				if (dateRange.EndInclusive)
				{
					query = query.Where(x => dateExpr.Invoke(x) <= dateRange.End);
				}
				else
				{
					query = query.Where(x => dateExpr.Invoke(x) < dateRange.End);
				}
			}
			return query;
		}
	}
}
