using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Algorithms
{
	/// <summary>
	/// Items and what each depends on, sorted so that an item comes before everything it depends
	/// on (reverse the order to have dependencies first).
	/// </summary>
	public class DependencyGraph<T>
	{
		private readonly IEnumerable<T> _items;
		private readonly Func<T, IEnumerable<T>> _dependencies;

		public DependencyGraph(IEnumerable<T> items, Func<T, IEnumerable<T>> dependencies)
		{
			_items = items ?? throw new ArgumentNullException(nameof(items));
			_dependencies = dependencies ?? throw new ArgumentNullException(nameof(dependencies));
		}

		/// <exception cref="InvalidOperationException">The dependencies form a cycle.</exception>
		public IEnumerable<T> GetSorted()
		{
			var sorted = new List<T>();
			var done = new Dictionary<T, bool>();
			foreach (var item in _items)
				Visit(item, sorted, done);
			sorted.Reverse();
			return sorted;
		}

		// Depth first: an item is added after all it depends on; done[item] is false while its
		// dependencies are being visited, so meeting it again then is a cycle. An item's dependency
		// on itself (a table whose foreign key references the table) orders nothing and is skipped.
		private void Visit(T item, List<T> sorted, Dictionary<T, bool> done)
		{
			if (done.TryGetValue(item, out var finished))
			{
				if (!finished) throw new InvalidOperationException("The dependencies form a cycle through " + item + ".");
				return;
			}
			done[item] = false;
			foreach (var dependency in _dependencies(item).Where(d => !EqualityComparer<T>.Default.Equals(d, item)))
				Visit(dependency, sorted, done);
			done[item] = true;
			sorted.Add(item);
		}

		/// <summary>
		/// The items that depend on item, directly or not, in the order the items were given; the
		/// dependencies may form cycles (as foreign keys between tables may).
		/// </summary>
		public IEnumerable<T> GetDependants(T item, bool includeSelf = true)
		{
			var comparer = EqualityComparer<T>.Default;
			return _items.Where(x => comparer.Equals(x, item) ? includeSelf : DependsOn(x, item, comparer)).ToList();
		}

		/// <summary>The items that depend on item, directly or not, each before what it depends on; item itself last.</summary>
		public IEnumerable<T> GetSortedDependants(T item, bool includeSelf = true)
		{
			var comparer = EqualityComparer<T>.Default;
			return GetSorted().Where(x => comparer.Equals(x, item) ? includeSelf : DependsOn(x, item, comparer)).ToList();
		}

		private bool DependsOn(T item, T dependency, IEqualityComparer<T> comparer)
		{
			var seen = new HashSet<T>(comparer);
			var open = new Stack<T>(_dependencies(item));
			while (open.Count > 0)
			{
				var next = open.Pop();
				if (comparer.Equals(next, dependency)) return true;
				if (seen.Add(next))
					foreach (var d in _dependencies(next)) open.Push(d);
			}
			return false;
		}
	}
}
