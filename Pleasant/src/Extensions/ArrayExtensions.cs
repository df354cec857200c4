/*
 * Copies part of an array into a new one, given either start and end indexes (Slice) or an offset
 * and a length (GetFragment).
 */
using System;

namespace Pleasant.Extensions
{
    public static class ArrayExtensions
    {
        public static T[] Slice<T>(this T[] source, int? start, int? end)
        {
            if (!start.HasValue) start = 0;
            if (!end.HasValue) end = source.Length;

            // A negative index counts from the end, so with length 5 a start of -2 becomes 3.
            if (start < 0) start = source.Length + start;
            if (end < 0) end = source.Length + end;

            var len = (int)end - (int)start;
            // An end before the start gives an empty array rather than an exception.
            if (len < 0) len = 0;

            var res = new T[len];
            for (int i = 0; i < len; i++)
                res[i] = source[i + (int)start];

            return res;
        }

        public static T[] GetFragment<T>(this T[] data, int offset, int length)
        {
            var x = new T[length];

            Array.Copy(data, offset, x, 0, length);
            return x;
        }
    }
}
