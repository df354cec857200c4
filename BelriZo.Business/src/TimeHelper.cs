/*
 * Converts DateTimeOffset values to and from invariant-culture strings in two formats: the
 * round-trip "o" form and a date-only "yyyy-MM-dd" form. Both parse methods map null or empty
 * input to default(DateTimeOffset).
 */
using System;
using System.Globalization;
using Pleasant;

namespace BelriZo.Business
{
    public static class TimeHelper
    {
        public static DateTimeOffset ParseRoundtrip(string str)
        {
            return String.IsNullOrEmpty(str)
                ? default(DateTimeOffset)
                : DateTimeOffset.ParseExact(str, "o", CultureInfo.InvariantCulture);
        }

        public static string ToRoundtrip(DateTimeOffset dto)
        {
            return dto.ToString("o", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text has no offset, so ParseExact returns midnight of that date with the local time
        /// zone offset.
        /// </summary>
        public static DateTimeOffset ParseDateOnly(string str)
        {
            return String.IsNullOrEmpty(str)
                ? default(DateTimeOffset)
                : DateTimeOffset.ParseExact(str, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static string ToDateOnly(DateTimeOffset dto)
        {
            return dto.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
