/*
 * Wraps an inner queryable so that execution goes through a PleasantVisitingQueryProvider built
 * from the given visitors and session implementor. The constructor hands that provider this
 * wrapper, and Provider exposes it. Expression and ToString pass straight through to the inner
 * query, and ElementType is always T. Enumeration does not enumerate the inner query directly;
 * both GetEnumerator methods ask the wrapper's provider to execute the inner expression.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Iesi.Collections;
using NHibernate.Engine;
using NHibernate.Hql;
using NHibernate.Linq;
using System;
using System.Collections;

namespace MelveTec
{
    internal class PleasantVisitingQuery<T> : IOrderedQueryable<T>
    {
        private readonly PleasantVisitingQueryProvider<T> _provider;
        private readonly IQueryable<T> _inner;

        internal IQueryable<T> InnerQuery { get { return _inner; } }

        internal PleasantVisitingQuery(IQueryable<T> inner, IEnumerable<IPleasantQueryVisitor> visitors, ISessionImplementor sessionImplementor)
        {
            _inner = inner;
            _provider = new PleasantVisitingQueryProvider<T>(this, visitors, sessionImplementor);
        }

        Expression IQueryable.Expression { get { return _inner.Expression; } }
        Type IQueryable.ElementType { get { return typeof(T); } }
        IQueryProvider IQueryable.Provider { get { return _provider; } }

        public IEnumerator<T> GetEnumerator()
        {
            // The result is requested as IEnumerable<T> from the wrapper's provider, not from the
            // inner query's own provider.
            return ((IQueryProvider)_provider).Execute<IEnumerable<T>>(_inner.Expression).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IQueryProvider)_provider).Execute<IEnumerable>(_inner.Expression).GetEnumerator();
        }

        public override string ToString()
        {
            return _inner.ToString();
        }
    }
}
