/*
 * Compares two items by a key taken from each, with a chosen direction and placement of null keys.
 * The compiled key selector drives Compare, while the uncompiled expression is handed to
 * WatcherManager by GetTupleCollection.
 */
using System;
using System.Linq.Expressions;
using Pleasant.Watchers;
using System.ComponentModel;
using Pleasant.Extensions;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Pleasant.Wpf.Collections
{
    public class LambdaSortDescription<T>
    {
        private Expression<Func<T, object>> _Expression;
        private Func<T, object> _Func;
        private ListSortDirection _Direction;
        private bool _NullFirst;

        public LambdaSortDescription(Expression<Func<T, object>> sortProperty, bool nullFirst)
            : this()
        {
            _Func = sortProperty.Compile();
            _Expression = sortProperty;
            _NullFirst = nullFirst;
        }

        public LambdaSortDescription(Expression<Func<T, object>> sortProperty)
            : this(sortProperty, true)
        {
        }

        /// <summary>
        /// Chains through the two-argument constructor, which runs the parameterless one first, so
        /// the _Direction set here overrides its Ascending default.
        /// </summary>
        public LambdaSortDescription(Expression<Func<T, object>> sortProperty, ListSortDirection direction, bool nullFirst)
            : this(sortProperty, nullFirst)
        {
            _Direction = direction;
        }

        public LambdaSortDescription(Expression<Func<T, object>> sortProperty, ListSortDirection direction)
            : this(sortProperty, direction, true)
        {
        }

        protected LambdaSortDescription()
        {
            _Direction = ListSortDirection.Ascending;
        }

        public int Compare(T x, T y)
        {
            object v1, v2;
            v1 = _Func(x);
            v2 = _Func(y);

            // Two null keys tie; a single null key is placed by the sign worked out below.
            if (v1 == null && v2 == null)
                return 0;

            // Base sign puts a null x before a non-null y, as the lowest value (as SQL Server
            // does); clearing _NullFirst flips it, and Descending flips it again.
            int result = -1;
            if (!_NullFirst)
                result = -result;

            if (_Direction == ListSortDirection.Descending)
                result = -result;

            // Example: with nullFirst true and Descending, result becomes 1, so a null x sorts
            // after a non-null y.
            if (v1 == null)
            {
                return result;
            }
            else if (v2 == null)
            {
                return -result;
            }

            // Non-null keys must implement IComparable or the cast throws InvalidCastException;
            // descending order comes from swapping the operands rather than negating the result.
            if (_Direction != ListSortDirection.Descending)
            {
                return ((IComparable)v1).CompareTo(v2);
            }
            else
            {
                return ((IComparable)v2).CompareTo(v1);
            }
        }

        /// <summary>
        /// Passes the expression tree rather than the compiled _Func.
        /// </summary>
        public IEnumerable<Tuple<T, object>> GetTupleCollection(IEnumerable<T> items)
        {
            return WatcherManager.GetTupleCollection(items, _Expression);
        }
    }

}
