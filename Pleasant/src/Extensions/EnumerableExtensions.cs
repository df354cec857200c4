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


		/// <summary>The value, or what transform makes of it when the condition holds.</summary>
		public static T Conditionally<T>(this T value, bool condition, Func<T, T> transform) => condition ? transform(value) : value;

		/// <summary>The lists one after another, with the separator between each two.</summary>
		public static IEnumerable<T> ListJoin<T>(this IEnumerable<IEnumerable<T>> lists, T separator) =>
			lists.SelectMany((list, index) => index == 0 ? list : separator.ToEnumerable().Concat(list));

		/// <summary>
		/// Each combination with the item added at its end; unless the item is mandatory, also
		/// each combination without it.
		/// </summary>
		public static IEnumerable<IEnumerable<T>> CombineItem<T>(this IEnumerable<IEnumerable<T>> combinations, T item, bool mandatory) =>
			combinations.SelectMany(c => (mandatory ? Enumerable.Empty<IEnumerable<T>>() : c.ToEnumerable()).ConcatItem(c.ConcatItem(item)));

		/// <summary>
		/// Each combination with the item put in at every place, first to last; unless the item is
		/// mandatory, also each combination without it.
		/// </summary>
		public static IEnumerable<IEnumerable<T>> PermuteItem<T>(this IEnumerable<IEnumerable<T>> combinations, T item, bool mandatory) =>
			combinations.SelectMany(c => (mandatory ? Enumerable.Empty<IEnumerable<T>>() : c.ToEnumerable())
				.Concat(Enumerable.Range(0, c.Count() + 1).Select(i => c.Take(i).ConcatItem(item).Concat(c.Skip(i)))));

		/// <summary>The items less the last count of them.</summary>
		public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> items, int count)
		{
			var list = items.ToList();
			return list.Take(Math.Max(0, list.Count - count));
		}

		/// <summary>
		/// The items and, depth first, all that the selector reaches from them; each item comes once,
		/// so a selector that leads back to an item already seen ends there.
		/// </summary>
		public static IEnumerable<T> SelectManyRecursiveCyclic<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> selector)
		{
			var seen = new HashSet<T>();
			var pending = new Stack<T>(items.Reverse());
			while (pending.Count > 0)
			{
				var item = pending.Pop();
				if (!seen.Add(item))
					continue;
				yield return item;
				foreach (var child in selector(item).Reverse())
					pending.Push(child);
			}
		}

		/// <summary>The item and all that the selector reaches from it, as above.</summary>
		public static IEnumerable<T> SelectManyRecursiveCyclic<T>(this T item, Func<T, IEnumerable<T>> selector) => new[] { item }.SelectManyRecursiveCyclic(selector);

		/// <summary>The position of the first item equal to the one given, or -1.</summary>
		public static int IndexOf<T>(this IEnumerable<T> items, T item)
		{
			var index = 0;
			foreach (var each in items)
			{
				if (EqualityComparer<T>.Default.Equals(each, item))
					return index;
				index++;
			}
			return -1;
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
