using System;
using System.Data.Common;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace SelviTia.Support.UserTypes
{
    /// <summary>
    /// Stores a DateTimeOffset as its UTC date and time, so databases without an offset type keep
    /// the instant; it reads back with a zero offset.
    /// </summary>
    public class DateTimeOffsetUtcUserType : IUserType
    {
        public SqlType[] SqlTypes { get { return new[] { NHibernateUtil.UtcDateTime.SqlType }; } }
        public Type ReturnedType { get { return typeof(DateTimeOffset); } }
        /// <summary>
        /// Values are immutable, so DeepCopy, Replace, Assemble and Disassemble hand back the same
        /// value.
        /// </summary>
        public bool IsMutable { get { return false; } }

        public new bool Equals(object x, object y) { return object.Equals(x, y); }
        public int GetHashCode(object x) { return x == null ? 0 : x.GetHashCode(); }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            var value = NHibernateUtil.UtcDateTime.NullSafeGet(rs, names[0], session);
            // A UTC DateTime gives an offset of zero. For example, 10:00 +02:00 is stored as 08:00
            // and read back as 08:00 +00:00. That is the same instant, which DateTimeOffset.Equals
            // counts as equal.
            return value == null ? null : (object)new DateTimeOffset((DateTime)value);
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            NHibernateUtil.UtcDateTime.NullSafeSet(cmd, value == null ? null : (object)((DateTimeOffset)value).UtcDateTime, index, session);
        }

        public object DeepCopy(object value) { return value; }
        public object Replace(object original, object target, object owner) { return original; }
        public object Assemble(object cached, object owner) { return cached; }
        public object Disassemble(object value) { return value; }
    }
}
