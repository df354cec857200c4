using System;
using System.Linq;

namespace Pleasant.Extensions
{
	/// <summary>
	/// Extension methods for the <see cref="int"/> type.
	/// </summary>
	public static class IntegerExtensions
	{
		/// <summary>
		/// Executes the specified <paramref name="action"/>,
		/// <paramref name="count"/> times.
		/// </summary>
		/// <param name="count">The count.</param>
		/// <param name="action">The action to execute.</param>
		/// <exception cref="System.ArgumentException">TimesDo count must be greater than or equal to zero.</exception>
		public static void TimesDo(this int count, Action action)
		{
			// A count of zero runs the action no times; only a negative count throws.
			if (count < 0) throw new ArgumentException("TimesDo count must be greater than or equal to zero.");
			Enumerable.Range(0, count).ForEach(i => action());
		}
	}
}
