/*
 * Holds Coalesce, marked obsolete with the error flag set, so any call fails to compile and the
 * message steers callers to a nullable cast with ??.
 */
using System;
using System.Linq.Expressions;
using NHibernate.Linq;

namespace MelveTec.Linq
{
    public static class LinqToHqlExtentions
    {
        [Obsolete("Coalesce() is depricated. Typecast variable as nullable and use standard ?? operator", true)]
        public static T Coalesce<T>(this T value, T ifNullValue, params T[] ifNullValues)
        {
            // Returns the first non-null of value, ifNullValue and ifNullValues in order, and
            // throws ArgumentException if all are null; for a non-nullable value type, value is
            // always returned.
            if (value != null)
                return value;
            if (ifNullValue != null)
                return ifNullValue;

            foreach (T t in ifNullValues)
            {
                if (t != null)
                    return t;
            }

            throw new ArgumentException("Could not find not null value");
        }
    }
}
