/*
 * Implements IQueryProvider for view-model queries. CreateQuery wraps each expression in a
 * QueryableVM closed over the element, view-model, model and executor types. Execute hands the
 * expression to a fresh executor, whose base query is the one given at construction or, when that
 * is null, the repository's Linq<TModel>() query.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections.Generic;
using Pleasant.Extensions;
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc.Config;
using MelveTec;

namespace Pleasant.Web.Mvc.ViewModel
{
	public class VMQueryProvider<TQueryExecutor, TViewModel, TModel>
		: IQueryProvider
		where TQueryExecutor : VMQueryExecutor<TViewModel, TModel>, new()
		where TViewModel : VMBaseDynamic<TViewModel, TModel>, new()
		where TModel : class
	{
		private DataRepository _dataRepository;
		private IQueryable<TModel> _baseQuery;


		public VMQueryProvider(DataRepository repo, IQueryable<TModel> baseQuery)
		{
			_dataRepository = repo;
			_baseQuery = baseQuery;
		}


		public IQueryable CreateQuery(Expression expression)
		{
			Type elementType = TypeSystem.GetElementType(expression.Type);
			try
			{
				Type queryType = typeof(QueryableVM<,,,>).MakeGenericType(elementType, typeof(TViewModel), typeof(TModel), typeof(TQueryExecutor));
				return (IQueryable)Activator.CreateInstance(queryType, new object[] { this, expression });
			}
			catch (TargetInvocationException tie)
			{
				// Activator wraps constructor exceptions in TargetInvocationException, so
				// rethrowing the inner exception gives callers the real failure.
				throw tie.InnerException;
			}
		}

		public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
		{
			Type queryType = typeof(QueryableVM<,,,>).MakeGenericType(typeof(TElement), typeof(TViewModel), typeof(TModel), typeof(TQueryExecutor));
			return (IQueryable<TElement>)Activator.CreateInstance(queryType, new object[] { this, expression });
		}

		public object Execute(Expression expression)
		{
			TQueryExecutor executor = GetExecutor();

			return executor.Execute<object>(expression, _dataRepository, false);
		}

		public TResult Execute<TResult>(Expression expression)
		{
			string resultTypeName = typeof(TResult).Name;
			// Only IEnumerable<T> and the non-generic IEnumerable count as sequences.
			// IQueryable<T> has the name IQueryable`1, so it runs as non-enumerable, as do scalar
			// results such as int.
			bool isEnumerable = resultTypeName == "IEnumerable`1" || resultTypeName == "IEnumerable";

			TQueryExecutor executor = GetExecutor();

			return executor.Execute<TResult>(expression, _dataRepository, isEnumerable);
		}

		private TQueryExecutor GetExecutor()
		{
			// A new executor is built for each call, so no translation state carries over between
			// queries.
			TQueryExecutor executor = new TQueryExecutor();
			executor.TargetIQueryable = _baseQuery ?? _dataRepository.Linq<TModel>();
			return executor;
		}
	}
}
