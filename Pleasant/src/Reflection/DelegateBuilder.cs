using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;

namespace Pleasant.Reflection
{
	/// <summary>
	/// Compiled delegates for property paths, built once per type and path.
	/// </summary>
	public class DelegateBuilder
	{
		private readonly ConcurrentDictionary<Tuple<Type, Type, Type, string, bool>, Delegate> _cache =
			new ConcurrentDictionary<Tuple<Type, Type, Type, string, bool>, Delegate>();

		/// <summary>
		/// x =&gt; ((type)x).A.B.C for the path "A.B.C", where type is the runtime type of the items
		/// and T a base of it; with convert the result is converted to TResult.
		/// </summary>
		public Func<T, TResult> PropertyChain<T, TResult>(Type type, string path, bool convert)
		{
			var key = Tuple.Create(typeof(T), typeof(TResult), type, path, convert);
			return (Func<T, TResult>)_cache.GetOrAdd(key, k =>
			{
				var parameter = Expression.Parameter(typeof(T), "x");
				var typed = type == typeof(T) ? (Expression)parameter : Expression.Convert(parameter, type);
				var body = path.Split('.').Aggregate(typed, Expression.PropertyOrField);
				if (convert && body.Type != typeof(TResult))
					body = Expression.Convert(body, typeof(TResult));
				return Expression.Lambda<Func<T, TResult>>(body, parameter).Compile();
			});
		}
	}
}
