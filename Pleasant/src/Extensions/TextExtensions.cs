using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Pleasant.Extensions
{
    public static class TextExtensions
    {
        /// <summary>Cuts the text into pieces of lineLength characters; the last one may be shorter.</summary>
        public static string[] SplitIntoLines(this string text, int lineLength)
        {
            var lines = new List<string>();
            for (int i = 0; i < text.Length; i += lineLength)
                lines.Add(text.Substring(i, Math.Min(lineLength, text.Length - i)));
            return lines.ToArray();
        }

        /// <summary>
        /// The text after the first occurrence of marker; where marker is absent, null if
        /// nullIfMissing, else the whole text.
        /// </summary>
        public static string SkipUntil(this string text, string marker, bool nullIfMissing)
        {
            var index = text.IndexOf(marker, StringComparison.Ordinal);
            if (index < 0) return nullIfMissing ? null : text;
            return text.Substring(index + marker.Length);
        }

        /// <summary>True when word stands in the text as a whole word (not as part of a longer one).</summary>
        public static bool ContainsWord(this string text, string word)
        {
            return Regex.IsMatch(text, @"(^|\W)" + Regex.Escape(word) + @"($|\W)");
        }

        /// <summary>The last count characters of the text (all of it when it is shorter).</summary>
        public static string Last(this string text, int count) => text.Substring(Math.Max(0, text.Length - count));

        public static int CountOccurrences(this string text, char character)
        {
            int count = 0;
            foreach (var c in text)
                if (c == character) count++;
            return count;
        }

        public static IEnumerable<string> WhereNotNullOrEmpty(this IEnumerable<string> items)
        {
            foreach (var item in items)
                if (!string.IsNullOrEmpty(item)) yield return item;
        }

        /// <summary>The items one after another, with the separator between each two.</summary>
        public static string Join(this IEnumerable<string> items, string separator)
        {
            return string.Join(separator, items);
        }
    }
}
