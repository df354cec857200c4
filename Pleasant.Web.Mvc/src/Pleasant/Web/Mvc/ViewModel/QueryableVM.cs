/*
 * Exposes view-model query results as an IOrderedQueryable whose execution is delegated to a
 * VMQueryProvider. Enumerating hands the stored expression tree to the provider's Execute, and the
 * second constructor lets the provider wrap composed expressions in new instances.
 */
using MelveTec;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pleasant.Web.Mvc.ViewModel
{
    /// <summary>
    ///     Provides a base class for generic query objects
    /// </summary>
    public class QueryableVM<TData, TViewModel, TModel, TQueryExecutor> : IOrderedQueryable<TData>
        where TViewModel : VMBaseDynamic<TViewModel, TModel>, new()
        where TModel : class
        where TQueryExecutor : VMQueryExecutor<TViewModel, TModel>, new()
    {
        public QueryableVM(DataRepository repo, IQueryable<TModel> baseQuery = null)
        {
            // The provider is built from the repository and the optional base model query, and the
            // root expression is a constant holding this instance.
            Provider = new VMQueryProvider<TQueryExecutor, TViewModel, TModel>(repo, baseQuery);
            Expression = Expression.Constant(this);
        }

        public QueryableVM(VMQueryProvider<TQueryExecutor, TViewModel, TModel> provider, Expression expression)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");
            if (expression == null)
                throw new ArgumentNullException("expression");

            Provider = provider;
            Expression = expression;
        }

        public IEnumerator<TData> GetEnumerator()
        {
            // Each enumeration runs the expression again through the provider; no results are
            // cached here.
            return Provider.Execute<IEnumerable<TData>>(Expression).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Provider.Execute<IEnumerable>(Expression).GetEnumerator();
        }

        public Expression Expression { get; private set; }

        public Type ElementType
        {
            get { return typeof (TData); }
        }

        public IQueryProvider Provider { get; private set; }
    }
}
