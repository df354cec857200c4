using System;
using Pleasant.Core;

namespace Pleasant.Extensions
{
    /// <summary>
    /// DateTime does not implicitly convert to DateTimeOffset, so you have to explicitly chose whether the given DateTime is
    /// assumed to be UTC or local.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Uses 24-hour time and drops the Kind and offset, so the text alone cannot tell UTC from
        /// local.
        /// </summary>
        public static string ToLessAmbiguousStringWithoutMilliseconds(this DateTime dateTime) => dateTime.ToString("yyyy-MM-dd HH:mm:ss");

        public static Dtz AssumeLocal(this DateTime dt) => new Dtz(dt, TimeZoneInfo.Local);

        public static DateTimeOffset AssumeOffset(this DateTime dt, TimeSpan offset) => new DateTimeOffset(dt, offset);

        /// <summary>
        /// The offset is taken from the zone at dt itself; for a time skipped or repeated by
        /// daylight saving the zone picks one offset.
        /// </summary>
        public static DateTimeOffset AssumeOffset(this DateTime dt, TimeZoneInfo zone) => new DateTimeOffset(dt, zone.GetUtcOffset(dt));

        /// <summary>
        /// Throws an exception when adding any time since DateTime cannot represent it correctly when the Kind is Local or Unspecified,
        /// and there is a daylight savings time change.
        /// </summary>
        public static DateTime AddAnything_DontUseIt(this DateTime lhs) => throw new NotImplementedException();

        /// <summary>
        /// Compares ticks only and ignores Kind, so UTC and local values are compared as if in the
        /// same zone.
        /// </summary>
        public static DateTime Min(this DateTime d1, DateTime d2) => d1 < d2 ? d1 : d2;

        public static DateTime Max(this DateTime d1, DateTime d2) => d1 > d2 ? d1 : d2;
    }
}
