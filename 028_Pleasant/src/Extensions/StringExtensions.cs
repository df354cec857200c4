using System;
using System.Collections.Generic;
using System.Text;

namespace Pleasant.Extensions
{
    public static class StringExtensions
    {
        /// <summary>The UTF-8 bytes of the text.</summary>
        public static byte[] ToBytes(this string text) => Encoding.UTF8.GetBytes(text);

        /// <summary>Cuts the text into pieces of lineLength characters; the last one may be shorter.</summary>
        public static string[] SplitIntoLines(this string text, int lineLength)
        {
            var lines = new List<string>();
            for (int i = 0; i < text.Length; i += lineLength)
                lines.Add(text.Substring(i, Math.Min(lineLength, text.Length - i)));
            return lines.ToArray();
        }

        public static string StringJoin<T>(this IEnumerable<T> items, string separator) => string.Join(separator, items);
    }
}
