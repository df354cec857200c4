using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Extensions
{
	public static class EnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (var item in items) action(item);
		}

		/// <summary>The items followed by one more.</summary>
		public static IEnumerable<T> ConcatItem<T>(this IEnumerable<T> items, T item) => items.Concat(new[] { item });

		/// <summary>A sequence of the one item.</summary>
		public static IEnumerable<T> ToEnumerable<T>(this T item) => new[] { item };

		public static string StringJoin<T>(this IEnumerable<T> items, string separator) => string.Join(separator, items);


		/// <summary>The items less the last count of them.</summary>
		public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> items, int count)
		{
			var list = items.ToList();
			return list.Take(Math.Max(0, list.Count - count));
		}

		/// <summary>
		/// The items and, recursively, the children of each, every one once: a child met again (a
		/// cycle) is not followed again.
		/// </summary>
		public static IEnumerable<T> SelectManyRecursiveCyclic<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children)
		{
			var seen = new HashSet<T>();
			var open = new Queue<T>(items);
			while (open.Count > 0)
			{
				var item = open.Dequeue();
				if (!seen.Add(item)) continue;
				yield return item;
				foreach (var child in children(item)) open.Enqueue(child);
			}
		}
	}

	public static class StringBytesExtensions
	{
		/// <summary>The UTF-8 bytes of the text.</summary>
		public static byte[] ToBytes(this string text) => System.Text.Encoding.UTF8.GetBytes(text);

		public static string ToStringUTF8(this byte[] bytes) => System.Text.Encoding.UTF8.GetString(bytes);
	}

	public static class TypeExtensions
	{
		public static bool HasInterface<T>(this Type type) => typeof(T).IsInterface && typeof(T).IsAssignableFrom(type);

		/// <summary>"Namespace.Type, Assembly": the assembly qualified name without version, culture and key.</summary>
		public static string SimpleAssemblyQualifiedName(this Type type) => type.FullName + ", " + type.Assembly.GetName().Name;
	}
}
