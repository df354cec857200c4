using System;

using Pleasant.Core;
using Pleasant.Extensions;


namespace Pleasant.Ranges
{
    /// <summary>
    /// Represents a range of date/times.
    /// </summary>
    public class DateTimeOffsetRange : Range<DateTimeOffsetRange, DateTimeOffset, TimeSpan>
    {
        /// <summary>
        /// Gets the length of time between the Start and End.
        /// </summary>
        /// <remarks>
        /// If Start is greater than End, this returns a negative TimeSpan.  Otherwise,
        /// it is always the End - Start.
        /// </remarks>
        public override TimeSpan Span {
            get { return End.Subtract(Start); }
        }
        /// <summary>
        /// Lets the base Range build new ranges of this same concrete type.
        /// </summary>
        protected override DateTimeOffsetRange Create(DateTimeOffset start, DateTimeOffset end, bool startInclusive, 
            bool endInclusive) {
            return new DateTimeOffsetRange(start, end, startInclusive, endInclusive);
        }
        /// <summary>
        /// Gets an empty DateTimeOffsetRange, that is, one that contains nothing.
        /// </summary>
        /// <remarks>
        /// Unlike normal DateTimeOffsetRanges, its start and end are equal, both being the current time,
        /// with the start inclusive and the end exclusive.
        /// </remarks>
        public override DateTimeOffsetRange GetEmpty() {
            return DateTimeOffsetRange.Empty;
        }
        /// <summary>
        /// Gets an empty DateTimeOffsetRange, that is, one that contains nothing.
        /// </summary>
        /// <remarks>
        /// Unlike normal DateTimeOffsetRanges, its start and end are equal, both being the current time,
        /// with the start inclusive and the end exclusive.
        /// </remarks>
        public static DateTimeOffsetRange Empty {
            get {
                // Now is read on every access, so two Empty values almost never have equal Start
                // values.
                DateTimeOffset now = DateTimeOffset.Now;
                return new DateTimeOffsetRange(now, now, true, false);
            }
        }
        /// <summary>
        /// The range runs from the start of startDay up to the start of the day after endDay, with
        /// the end exclusive, so all of endDay is included. Both ends are taken in the given zone.
        /// </summary>
        public static DateTimeOffsetRange FromUserDateRange(DateTime startDay, DateTime endDay, TimeZoneInfo timeZoneOfInputDates) {
            return new DateTimeOffsetRange(new Dtz(startDay, timeZoneOfInputDates).StartOfDay.DTO, 
                new Dtz(endDay, timeZoneOfInputDates).StartOfDay.AddCalendarDays(1).DTO);
        }
        public DateTimeOffsetRange(DateTimeOffset start, DateTimeOffset end): this(start, end, true, false) { }
        public DateTimeOffsetRange(DateTimeOffset start, DateTimeOffset end, bool startInclusive, bool endInclusive) : base(start, end, startInclusive, endInclusive) { }

        /// <summary>
        /// Marking this as an error makes any call fail at compile time. The throw is a backstop
        /// for reflection or other late-bound calls.
        /// </summary>
        [Obsolete("Do not use!  Insert only DateTimeOffsets!", true)]
        public DateTimeOffsetRange(DateTime start, DateTime end, bool startInclusive, bool endInclusive) : base(start, end, startInclusive, endInclusive) {
            throw new ArgumentException("Promotion of DateTimes to DateTimeOffsets can result in hidden errors!");
        }
        [Obsolete("Do not use!  Insert only DateTimeOffsets!", true)]
        public DateTimeOffsetRange(DateTimeOffset start, DateTime end, bool startInclusive, bool endInclusive) : base(start, end, startInclusive, endInclusive) {
            throw new ArgumentException("Promotion of DateTimes to DateTimeOffsets can result in hidden errors!");
        }
        [Obsolete("Do not use!  Insert only DateTimeOffsets!", true)]
        public DateTimeOffsetRange(DateTime start, DateTimeOffset end, bool startInclusive, bool endInclusive) : base(start, end, startInclusive, endInclusive) {
            throw new ArgumentException("Promotion of DateTimes to DateTimeOffsets can result in hidden errors!");
        }

        /// <summary>
        /// The bounds and their inclusiveness are kept as they are, and only the representation
        /// changes to the given zone.
        /// </summary>
        public DtzRange ToDtz(TimeZoneInfo zone) {
            return new DtzRange(Start.ToDtz(zone), End.ToDtz(zone), StartInclusive, EndInclusive);
        }

        public DtzRange ToDtzLocal() {
            return ToDtz(TimeZoneInfo.Local);
        }
    }
}
