/*
 * Formats TimeSpan values and adds whole-unit arithmetic. ToStringEnhanced rewrites the total-unit
 * tokens td, th, tm and ts into quoted literals and then calls TimeSpan.ToString. ToStringHMMSS is
 * a fixed use of it. ToStringGraduated scales the value to the largest unit it reaches.
 */
using Pleasant.Extensions;
using System;
using System.Text.RegularExpressions;

namespace Pleasant.Extensions
{
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// Format example "th\:mm\:ss"
        /// </summary>
        public static string ToStringHMMSS(this TimeSpan timeSpan)
        {
            return timeSpan.ToStringEnhanced(@"th\:mm\:ss");
        }

        /// <summary>
        /// Just a wrapper for TimeSpan.ToString that removes single quotes and allows absent/additional colons (:) in formatString
        /// Format example "th\:mm\:ss"; 
        /// </summary>
        public static string ToStringEnhanced(this TimeSpan timeSpan, string formatString)
        {
            // A token is a quoted literal with backslash escapes, one escaped character, or a run
            // of other characters; the anchored check rejects formats these cannot fully cover,
            // such as an unterminated quote.
            string innerMatch = @"'([^\\']|\\.)*'|\\.|[^\\']+";
            if(!Regex.IsMatch(formatString, @"^("+innerMatch+@")*$"))
                throw new FormatException("Invalid timespan format string: " + formatString);

            string formatStringWithoutQuotes = "";

            foreach(Match inner in Regex.Matches(formatString, innerMatch))
            {
                // Quotes and escapes pass through unchanged, so token letters inside them are not
                // replaced.
                if(inner.Value[0] == '\'' || inner.Value[0] == '\\')
                    formatStringWithoutQuotes += inner.Value;
                else
                {
                    // Custom TimeSpan formats print no sign, so the totals carry it; 26 h 5 min
                    // with "th\:mm\:ss" becomes "'26'\:mm\:ss" and then "26:05:00".
                    string signPrefix = timeSpan < TimeSpan.Zero ? "-" : "";
                    formatStringWithoutQuotes +=
                        inner.Value
                            .Replace("td", "'" + (int)timeSpan.TotalDays + "'")
                            .Replace("th", "'" + signPrefix + (int)Math.Abs(timeSpan.TotalHours) + "'")
                            .Replace("tm", "'" + signPrefix + (int)Math.Abs(timeSpan.TotalMinutes) + "'")
                            .Replace("ts", "'" + signPrefix + (int)Math.Abs(timeSpan.TotalSeconds) + "'");
                }
            }

            return timeSpan.ToString(formatStringWithoutQuotes);
        }

        /// <summary>
        /// Displays e.g. "46.55 min" for 2793 seconds
        /// </summary>
        public static string ToStringGraduated(this TimeSpan timeSpan, int decimalPlaces = 1, bool addDecimalForSingleDigit = false)
        {
            double totalSeconds = timeSpan.TotalSeconds;

            string[] unit = new string[] { "s", "min", "h", "d", "mon", "yr" };
            // Each cutoff is the next unit's size in seconds; a month counts as 30.5 days and a
            // year as 365.25 days.
            double[] cutoffSeconds = new double[] { 60, 60 * 60, 60 * 60 * 24, 60 * 60 * 24 * 30.5, 60 * 60 * 24 * 365.25 }; 

            double result = totalSeconds;
            int index = 0;

            // 2793 s reaches 60 but not 3600, so the result is 2793 / 60 = 46.55 min.
            foreach(double cutoff in cutoffSeconds)
            {
                if(Math.Abs(totalSeconds) < cutoff)
                    break;

                result = totalSeconds / cutoff;
                index++;
            }

            // Values with one integer digit after rounding get one extra decimal place.
            if(addDecimalForSingleDigit && Math.Abs(Math.Round(result, decimalPlaces + 1)) < 10)
                decimalPlaces++;

            double roundedResult = Math.Round(result, decimalPlaces);
            string roundedResultAsString = roundedResult.ToStringKeepZeros(decimalPlaces);

            return roundedResultAsString + " " + unit[index];
        }

        /// <summary>
        /// Negative counts subtract, and a sum outside the TimeSpan range throws OverflowException.
        /// </summary>
        public static TimeSpan AddDays(this TimeSpan before, int days)
        {
            return before + new TimeSpan(days, 0, 0, 0);
        }

        public static TimeSpan AddHours(this TimeSpan before, int hours)
        {
            return before + new TimeSpan(0, hours, 0, 0);
        }

        public static TimeSpan AddMinutes(this TimeSpan before, int minutes)
        {
            return before + new TimeSpan(0, 0, minutes, 0);
        }

        public static TimeSpan AddSeconds(this TimeSpan before, int seconds)
        {
            return before + new TimeSpan(0, 0, 0, seconds);
        }
    }
}
