/*
 * Wraps an inner LINQ provider so that expressions are rewritten before they run: closure values
 * are folded into constants, each registered visitor is applied in turn with the session, and
 * LinqKit expands the result. The generic CreateQuery does not rewrite. It builds the inner query
 * and wraps it in a new PleasantVisitingQuery with the same visitors and session, so rewriting
 * happens when that query executes. The non-generic CreateQuery and every Execute path rewrite at
 * once and pass the result straight to the inner provider.
 */
using LinqKit;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using NHibernate.Engine;
using Pleasant.Extensions;
using Remotion.Linq.Parsing.Structure.ExpressionTreeProcessors;

namespace MelveTec
{
	internal class PleasantVisitingQueryProvider<T> : IQueryProvider
	{
		readonly PleasantVisitingQuery<T> _query;
		readonly IEnumerable<IPleasantQueryVisitor> _visitors;
		readonly ISessionImplementor _sessionImplementor;

		internal PleasantVisitingQueryProvider(PleasantVisitingQuery<T> query, IEnumerable<IPleasantQueryVisitor> visitors, ISessionImplementor sessionImplementor)
		{
			_query = query;
			_visitors = visitors;
			_sessionImplementor = sessionImplementor;
		}

		IQueryable<TElement> IQueryProvider.CreateQuery<TElement>(Expression expression)
		{
			return new PleasantVisitingQuery<TElement>(_query.InnerQuery.Provider.CreateQuery<TElement>(expression), _visitors, _sessionImplementor);
		}

		IQueryable IQueryProvider.CreateQuery(Expression expression)
		{
			var visitedExpression = VisitExpression(expression);
			// The returned query comes from the inner provider and is not wrapped, so operators
			// chained onto it later go to the inner provider directly.
			return _query.InnerQuery.Provider.CreateQuery(visitedExpression);
		}

		TResult IQueryProvider.Execute<TResult>(Expression expression)
		{
			var visitedExpression = VisitExpression(expression);
			return _query.InnerQuery.Provider.Execute<TResult>(visitedExpression);
		}

		object IQueryProvider.Execute(Expression expression)
		{
			var visitedExpression = VisitExpression(expression);
			return _query.InnerQuery.Provider.Execute(visitedExpression);
		}

		public Task<object> ExecuteAsync(Expression expression, CancellationToken cancellationToken)
		{
			var visitedExpression = VisitExpression(expression);
			// Runs synchronously on the calling thread and returns an already completed task; the
			// token is not consulted.
			return Task.FromResult(_query.InnerQuery.Provider.Execute(visitedExpression));
		}

		public Task<TResult> ExecuteAsync<TResult>(Expression expression, CancellationToken cancellationToken)
		{
			var visitedExpression = VisitExpression(expression);
			return Task.FromResult(_query.InnerQuery.Provider.Execute<TResult>(visitedExpression));
		}

		Expression VisitExpression(Expression expression)
		{
			// The filter allows every node to be evaluated, so subtrees that do not depend on
			// query parameters, such as captured locals, become constants and visitors see values
			// rather than closure accesses.
			expression = new PartialEvaluatingExpressionTreeProcessor(new EvaluateAll()).Process(expression);
			// Each visitor receives the previous visitor's output, in enumeration order, and
			// Expand runs after each one; with no visitors the partially evaluated expression is
			// returned as is.
			return _visitors.Aggregate(expression, (current, visitor) => visitor.Visit(current, _sessionImplementor).Expand());
		}

		/// <summary>
		/// Remotion 2 asks which expressions may be evaluated; all of them may, as before.
		/// </summary>
		private sealed class EvaluateAll : Remotion.Linq.Parsing.ExpressionVisitors.TreeEvaluation.EvaluatableExpressionFilterBase
		{
		}
	}
}
