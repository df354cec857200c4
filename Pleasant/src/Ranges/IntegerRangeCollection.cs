/*
 * A collection of int ranges whose Sum adds every range's Span, or zero when empty.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Pleasant.Ranges
{
	[PublicAPI]
	public class IntegerRangeCollection : RangeCollection<IntegerRangeCollection, IntegerRange, int, int>
	{
		public override int Sum
		{
			get { return this.Sum(r => r.Span); }
		}
	}
}
