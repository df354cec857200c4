/*
 * A collection of long ranges whose Sum adds every range's Span, or zero when empty.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Pleasant.Ranges
{
	[PublicAPI]
	public class Int64RangeCollection : RangeCollection<Int64RangeCollection, Int64Range, long, long>
	{
		public override long Sum
		{
			get { return this.Sum(r => r.Span); }
		}
	}
}
