using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>The items, with each one equal to replaceThis given as withThis.</summary>
        public static IEnumerable<T> Replace<T>(this IEnumerable<T> items, T replaceThis, T withThis) =>
            items.Select(item => Equals(item, replaceThis) ? withThis : item);

        /// <summary>Removes every item that matches.</summary>
        public static void RemoveMatching<T>(this ICollection<T> collection, Func<T, bool> match)
        {
            foreach (var item in collection.Where(match).ToList())
                collection.Remove(item);
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Makes the list hold the items, in their order: what is not among them is removed, what is missing is
        /// inserted, and an item out of place is moved; items already in place are left alone.
        /// </summary>
        public static void SynchronizeFrom<T>(this IList<T> list, IEnumerable<T> items)
        {
            var target = items.ToList();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!target.Contains(list[i]))
                    list.RemoveAt(i);
            }
            for (int i = 0; i < target.Count; i++)
            {
                var at = list.IndexOf(target[i]);
                if (at == i)
                    continue;
                if (at >= 0)
                    list.RemoveAt(at);
                list.Insert(i, target[i]);
            }
        }

        public static void AddIfNotContains<T>(this ICollection<T> collection, T item)
        {
            if (!collection.Contains(item))
                collection.Add(item);
        }
    }

    public static class StringExtensions
    {
        /// <summary>Each line of the text with the number of spaces before it.</summary>
        public static string Indent(this string text, int spaces)
        {
            var padding = new string(' ', spaces);
            return string.Join("\n", text.Split('\n').Select(line => line.Length == 0 ? line : padding + line));
        }

        /// <summary>
        /// The text between the first start marker and the end marker after it (the last one when
        /// lastEnd), without the markers; null when either is missing.
        /// </summary>
        public static string TakeBetween(this string text, string start, string end, bool lastEnd)
        {
            var from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0)
                return null;
            from += start.Length;
            var to = lastEnd ? text.LastIndexOf(end, StringComparison.Ordinal) : text.IndexOf(end, from, StringComparison.Ordinal);
            return to < from ? null : text.Substring(from, to - from);
        }
    }

    /// <summary>
    /// Date functions a LINQ query hands to the database (MelveTec's HQL generators and dialects);
    /// run in memory they compute the same.
    /// </summary>
    public static class DatabaseDateExtensions
    {
        public static DateTimeOffset DbAddDays(this DateTimeOffset date, double days) => date.AddDays(days);
        public static DateTimeOffset DbAddHours(this DateTimeOffset date, double hours) => date.AddHours(hours);
        public static DateTime DbStartOfYear(this DateTime date) => new DateTime(date.Year, 1, 1);
        public static DateTime DbStartOfQuarter(this DateTime date) => new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
        public static DateTime DbStartOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);
        public static DateTime DbStartOfDay(this DateTime date) => date.Date;
        public static DateTime DbStartOfWeekSunday(this DateTime date) => date.Date.AddDays(-(int)date.DayOfWeek);
        public static DateTime DbStartOfWeekMonday(this DateTime date) => date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        /// <summary>Sunday is 0.</summary>
        public static int DbDayOfWeek(this DateTime date) => (int)date.DayOfWeek;
    }
}
