/*
 * Adds range, replace and sorted-insert helpers to any IList<T> using only Insert, RemoveAt, the
 * indexer and Count. BinarySearch returns a found index or the complement of the insertion point.
 * AddToSorted relies on that, so the list must already be sorted by the same comparer.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Extensions
{
    public static class IListExtensions
    {
        public static void InsertRange<T>(this IList<T> list, int insertionIndex, IEnumerable<T> items)
        {
            // Post-incrementing keeps the items in their original order; inserting [a,b] at 1 into
            // [x,y] gives [x,a,b,y].
            foreach(var item in items)
                list.Insert(insertionIndex++, item);
        }

        public static void RemoveRange<T>(this IList<T> list, int start, int count)
        {
            // Removing from the highest index down stops earlier removals from shifting the
            // indexes still to be removed.
            for(int i = start + count - 1; i >= start; i--)
                list.RemoveAt(i);
        }

        public static void Replace<T>(this IList<T> list, T replaceThis, T withThis)
        {
            for(int i = 0; i < list.Count; i++)
            {
                // Every match is replaced, not just the first, and object.Equals lets null match
                // null.
                if(object.Equals(list[i], replaceThis))
                    list[i] = withThis;
            }
        }

        public static int BinarySearch<T>(this IList<T> list, T item)
        {
            return BinarySearch(list, item, Comparer<T>.Default);
        }

        public static int BinarySearch<T>(this IList<T> list, T item, IComparer<T> comparison)
        {
            int min = 0;
            int max = list.Count;

            while(min < max)
            {
                int mid = (min + max) / 2;

                int comparisonResult = comparison.Compare(list[mid], item);

                if(comparisonResult == 0)
                    return mid;

                if(comparisonResult < 0)
                    min = mid + 1;
                else
                    max = mid;
            }

            // A miss returns a negative value; searching 5 in [1,3,7] ends with max 2 and returns
            // ~2 = -3.
            return ~max;
        }

        public static void AddToSorted<T>(this IList<T> list, T item, IComparer<T> comparison)
        {
            var index = list.BinarySearch(item, comparison);
            // When an equal item exists, the new item goes just before the matched one.
            if(index < 0)
                index = ~index;
            list.Insert(index, item);
        }
    }
}
