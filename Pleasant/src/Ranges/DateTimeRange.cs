/*
 * Range of DateTime values measured in TimeSpan, supplying the factory and the empty value that
 * the generic Range base asks for.
 */
using System;

namespace Pleasant.Ranges
{
	public class DateTimeRange : Range<DateTimeRange, DateTime, TimeSpan>
	{
		protected override DateTimeRange Create(DateTime start, DateTime end, bool startInclusive, bool endInclusive)
		{
			return new DateTimeRange(start, end, startInclusive, endInclusive);
		}

		public override DateTimeRange GetEmpty()
		{
			return Empty;
		}

		/// <summary>
		/// Defaults to including the start and excluding the end.
		/// </summary>
		public DateTimeRange(DateTime start, DateTime end)
			: this(start, end, true, false) { }

		public DateTimeRange(DateTime start, DateTime end, bool startInclusive, bool endInclusive)
			: base(start, end, startInclusive, endInclusive) { }

		/// <summary>
		/// Built anew from the local clock on each read, so two Empty values usually differ. Each
		/// one is a zero-length range that includes its start and excludes its end.
		/// </summary>
		public static DateTimeRange Empty
		{
			get
			{
				DateTime now = DateTime.Now;
				return new DateTimeRange(now, now, true, false);
			}
		}
		/// <summary>
		/// Plain End minus Start, whatever the inclusivity flags are.
		/// </summary>
		public override TimeSpan Span { get { return End.Subtract(Start); } }
	}
}
