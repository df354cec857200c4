// Stand-in for WebGrease (not served here): the ForEach extension over a sequence.
using System;
using System.Collections.Generic;

namespace WebGrease.Css.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs <paramref name="action"/> on each item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
