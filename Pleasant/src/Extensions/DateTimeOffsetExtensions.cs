using System;
using System.Globalization;
using Pleasant.Core;

namespace Pleasant.Extensions
{
    public static class DateTimeOffsetExtensions
    {
        /// <summary>
        /// Returns zero rather than a negative span when subtractThis is later.
        /// </summary>
        public static TimeSpan SubtractWithZeroIfNegative(this DateTimeOffset subtractFrom, DateTimeOffset subtractThis) => subtractFrom < subtractThis
            ? new TimeSpan()
            : subtractFrom.Subtract(subtractThis);

        public static Dtz ToDtz(this DateTimeOffset dto, TimeZoneInfo zone) => new Dtz(dto, zone);

        /// <summary>
        /// Without a zone argument the Dtz constructor picks its own zone.
        /// </summary>
        public static Dtz ToDtzLocal(this DateTimeOffset dto) => new Dtz(dto);

		/// <summary>
		/// Throws an exception when adding any time since DateTimeOffset cannot represent it correctly when crossing
		/// a daylight savings time change.
		/// </summary>
		public static DateTimeOffset AddAnything_DontUseIt(this DateTimeOffset lhs) => throw new NotImplementedException();

        /// <summary>
        /// Comparison uses the UTC instant, so values with different offsets compare correctly; on
        /// a tie d2 is returned.
        /// </summary>
        public static DateTimeOffset Min(this DateTimeOffset d1, DateTimeOffset d2) => d1 < d2 ? d1 : d2;

        public static DateTimeOffset Max(this DateTimeOffset d1, DateTimeOffset d2) => d1 > d2 ? d1 : d2;

        /// <summary>
        /// Midnight of the first day of the week that holds the date, the first day as the current
        /// culture has it; the offset is kept.
        /// </summary>
        public static DateTimeOffset Week(this DateTimeOffset date)
        {
            var daysIntoWeek = (7 + (date.DayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)) % 7;
            return new DateTimeOffset(date.Date, date.Offset).AddDays(-daysIntoWeek);
        }
    }
}
