/*
 * A range of long values whose Span is End minus Start, whatever the inclusivity flags are. Create
 * returns new instances of this type. GetEmpty returns the half-open, zero-width range [0, 0).
 */
using JetBrains.Annotations;

namespace Pleasant.Ranges
{
	[PublicAPI]
	public class Int64Range : Range<Int64Range, long, long>
	{
		public Int64Range(long start, long end, bool startInclusive, bool endInclusive) : base(start, end, startInclusive, endInclusive)
		{
		}

		public override long Span
		{
			get { return End - Start; }
		}

		protected override Int64Range Create(long start, long end, bool startInclusive, bool endInclusive)
		{
			return new Int64Range(start, end, startInclusive, endInclusive);
		}

		public override Int64Range GetEmpty()
		{
			return new Int64Range(0, 0, true, false);
		}
	}
}
