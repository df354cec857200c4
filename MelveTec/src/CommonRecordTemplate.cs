/*
 * Typed static wrappers over ActiveRecordBase's type-keyed operations for entity type T. Each
 * method passes typeof(T) to the base call and casts the returned object or array back to T or
 * T[]. Finders, counts, existence checks and deletes are public; create, save, update, refresh and
 * the raw execute and query helpers are protected internal. Two methods add behaviour of their
 * own: Find(criteria) throws when nothing matches, and FindAllVisible filters on RecordState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework.Internal;
using NHibernate.Criterion;
using Pleasant.Extensions;
using SelviTia.Support;

namespace MelveTec
{
    public class CommonRecordTemplate<T> : CommonRecordBase<T>
    {
        /// <summary>
        /// Redeclares RecordSource with new and forwards both accessors to the base property, so
        /// the mapping and change notification stay defined in one place.
        /// </summary>
        public new virtual T RecordSource
        {
            get { return base.RecordSource; }
            set { base.RecordSource = value; }
        }

        /// <summary>
        /// FindOne can return null; this overload turns that into an exception naming T's full type
        /// name.
        /// </summary>
        public static T Find(params ICriterion[] criteria)
        {
            var result = FindOne(criteria);
            if (result == null)
                throw new Exception("Unable to find item of type: " + typeof (T).FullName);
            return result;
        }
        /// <summary>
        /// Compares RecordState for equality with Normal and with Immutable, so a combined flag
        /// value, such as one produced by Hide(), matches only if it equals one of these two
        /// exactly.
        /// </summary>
        public static T[] FindAllVisible()
        {
            return FindAll(Restrictions.Or(Restrictions.Eq(RecordStateProperty, RecordState.Normal),
                                           Restrictions.Eq(RecordStateProperty, RecordState.Immutable)));
        }

        /// <summary>
        /// These instance helpers forward the object unchanged to the matching ActiveRecordBase
        /// static method.
        /// </summary>
        protected internal static void Create(T instance)
        {
            ActiveRecordBase.Create(instance);
        }
        protected internal static void Delete(T instance)
        {
            ActiveRecordBase.Delete(instance);
        }
        public static void DeleteAll()
        {
            ActiveRecordBase.DeleteAll(typeof (T));
        }
        public static void DeleteAll(string where)
        {
            ActiveRecordBase.DeleteAll(typeof(T), @where);
        }
        /// <summary>
        /// Returns the number the base DeleteAll reports for the given primary-key values.
        /// </summary>
        public static int DeleteAll(IEnumerable pkValues)
        {
            return ActiveRecordBase.DeleteAll(typeof(T), pkValues);
        }
        protected internal static void Refresh(T instance)
        {
            ActiveRecordBase.Refresh(instance);
        }
        protected internal static void Update(T instance)
        {
            ActiveRecordBase.Update(instance);
        }
        protected internal static void Save(T instance)
        {
            ActiveRecordBase.Save(instance);
        }
        protected internal static T SaveCopy(T instance)
        {
            // The base result is typed object; the cast gives it back as T.
            return (T) ActiveRecordBase.SaveCopy(instance);
        }

        /// <summary>
        /// Runs an NHibernate delegate for type T with the given instance and returns its untyped
        /// result.
        /// </summary>
        protected static object Execute(NHibernateDelegate call, object instance)
        {
            return Execute(typeof(T), call, instance);
        }

        /// <summary>
        /// Executes the query and casts the untyped result to R; a result that is not an R makes
        /// the cast throw.
        /// </summary>
        protected internal static R ExecuteQuery2<R>(IActiveRecordQuery<R> query)
        {
            return (R)ExecuteQuery(query);
        }


        /// <summary>
        /// All Count overloads count rows of T only, with no filter, with a filter string and
        /// arguments, with criteria, or with detached criteria.
        /// </summary>
        public static int Count()
        {
            return Count(typeof(T));
        }
        protected internal static int Count(string filter, params object[] args)
        {
            return Count(typeof(T), filter, args);
        }
        protected internal static int Count(params ICriterion[] criteria)
        {
            return Count(typeof(T), criteria);
        }
        protected internal static int Count(DetachedCriteria detachedCriteria)
        {
            return Count(typeof(T), detachedCriteria);
        }

        public static bool Exists()
        {
            return ActiveRecordBase.Exists(typeof(T));
        }
        public static bool Exists(string filter, params object[] args)
        {
            return Exists(typeof(T), filter, args);
        }
        /// <summary>
        /// Generic in the key type so any primary-key type can be passed; the value is handed to
        /// the base call as an object.
        /// </summary>
        public static bool Exists<PkType>(PkType id)
        {
            return Exists(typeof(T), id);
        }
        public static bool Exists(params ICriterion[] criteria)
        {
            return Exists(typeof(T), criteria);
        }
        public static bool Exists(DetachedCriteria detachedCriteria)
        {
            return Exists(typeof(T), detachedCriteria);
        }

        public static T[] FindAll(DetachedCriteria criteria, params Order[] orders)
        {
            return (T[])FindAll(typeof(T), criteria, orders);
        }
        public static T[] FindAll()
        {
            return (T[])FindAll(typeof(T));
        }
        public static T[] FindAll(Order order, params ICriterion[] criteria)
        {
            // Wraps the single order in a one-element array so the base overload that takes an
            // order list is used; FindFirst(Order, ...) does the same.
            return (T[])FindAll(typeof(T), new[] { order }, criteria);
        }
        public static T[] FindAll(Order[] orders, params ICriterion[] criteria)
        {
            return (T[])FindAll(typeof(T), orders, criteria);
        }
        public static T[] FindAll(params ICriterion[] criteria)
        {
            return (T[])FindAll(typeof(T), criteria);
        }
        public static T[] FindAllByProperty(string property, object value)
        {
            return (T[])FindAllByProperty(typeof(T), property, value);
        }
        public static T[] FindAllByProperty(string orderByColumn, string property, object value)
        {
            return (T[])FindAllByProperty(typeof(T), orderByColumn, property, value);
        }
        /// <summary>
        /// Find and TryFind differ only in throwOnNotFound: Find asks the base to throw when the
        /// key is absent, and TryFind asks it not to.
        /// </summary>
        public static T Find(object id)
        {
            return (T)FindByPrimaryKey(typeof(T), id, true);
        }
        public static T TryFind(object id)
        {
            return (T)FindByPrimaryKey(typeof(T), id, false);
        }
        protected internal static T FindByPrimaryKey(object id)
        {
            // Uses the base overload without the flag, so not-found handling follows that
            // overload's own default.
            return (T)FindByPrimaryKey(typeof(T), id);
        }
        protected internal static T FindByPrimaryKey(object id, bool throwOnNotFound)
        {
            return (T)FindByPrimaryKey(typeof(T), id, throwOnNotFound);
        }
        public static T FindFirst(DetachedCriteria criteria, params Order[] orders)
        {
            return (T)FindFirst(typeof(T), criteria, orders);
        }
        public static T FindFirst(Order order, params ICriterion[] criteria)
        {
            return (T)FindFirst(typeof(T), new[] { order }, criteria);
        }
        public static T FindFirst(Order[] orders, params ICriterion[] criteria)
        {
            return (T)FindFirst(typeof(T), orders, criteria);
        }
        public static T FindFirst(params ICriterion[] criteria)
        {
            return (T)FindFirst(typeof(T), criteria);
        }
        public static T FindOne(params ICriterion[] criteria)
        {
            return (T)FindOne(typeof(T), criteria);
        }

        public static T FindOne(DetachedCriteria criteria)
        {
            return (T)FindOne(typeof(T), criteria);
        }

        /// <summary>
        /// firstResult is a zero-based row offset and maxResults the page size; for example, page 3
        /// with 20 rows per page is firstResult 40 and maxResults 20.
        /// </summary>
        public static T[] SlicedFindAll(int firstResult, int maxResults, Order[] orders, params ICriterion[] criteria)
        {
            return (T[])SlicedFindAll(typeof(T), firstResult, maxResults, orders, criteria);
        }
        public static T[] SlicedFindAll(int firstResult, int maxResults, params ICriterion[] criteria)
        {
            return (T[])SlicedFindAll(typeof(T), firstResult, maxResults, criteria);
        }
        public static T[] SlicedFindAll(int firstResult, int maxResults, DetachedCriteria criteria, params Order[] orders)
        {
            // Reorders the arguments to fit the base overload, which takes the orders before the
            // detached criteria.
            return (T[])SlicedFindAll(typeof(T), firstResult, maxResults, orders, criteria);
        }
    }
}
