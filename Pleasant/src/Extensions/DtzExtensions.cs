using Pleasant.Core;

namespace Pleasant.Extensions
{
	/// <summary>
	/// Extension methods for the <see cref="Dtz"/> structure.
	/// </summary>
	public static class DtzExtensions
	{
		/// <summary>
		/// Returns the smaller of the two specified <see cref="Dtz"/> instances.
		/// </summary>
		/// <param name="d1">A <see cref="Dtz"/>.</param>
		/// <param name="d2">A <see cref="Dtz"/>.</param>
		/// <returns>The smaller of <paramref name="d1"/> and <paramref name="d2"/>.</returns>
		public static Dtz Min(this Dtz d1, Dtz d2)
		{
			// When the two are equal, d2 is returned.
			return d1 < d2 ? d1 : d2;
		}

		/// <summary>
		/// Returns the larger of the two specified <see cref="Dtz"/> instances.
		/// </summary>
		/// <param name="d1">A <see cref="Dtz"/>.</param>
		/// <param name="d2">A <see cref="Dtz"/>.</param>
		/// <returns>The larger of <paramref name="d1"/> and <paramref name="d2"/>.</returns>
		public static Dtz Max(this Dtz d1, Dtz d2)
		{
			// When the two are equal, d2 is returned.
			return d1 > d2 ? d1 : d2;
		}
	}
}
