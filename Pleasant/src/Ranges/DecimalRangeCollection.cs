/*
 * A collection of decimal ranges whose Sum adds every range's Span, or zero when empty.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Pleasant.Ranges
{
	[PublicAPI]
	public class DecimalRangeCollection : RangeCollection<DecimalRangeCollection, DecimalRange, decimal, decimal>
	{
		public override decimal Sum
		{
			get { return this.Sum(r => r.Span); }
		}
	}
}
