using System.Linq;
using System.Linq.Expressions;

namespace Pleasant.Reflection
{
	/// <summary>
	/// Puts an expression in the place of every use of a parameter, as when one lambda's body is
	/// joined to another's parameter.
	/// </summary>
	public class ParameterReplacementRewriter : ExpressionVisitor
	{
		private ParameterExpression _parameter;
		private Expression _replacement;

		public Expression Rewrite(Expression expression, ParameterExpression parameter, Expression replacement)
		{
			_parameter = parameter;
			_replacement = replacement;
			return Visit(expression);
		}

		/// <summary>
		/// The lambda with its parameter replaced by another parameter.
		/// </summary>
		public Expression<TDelegate> Rewrite<TDelegate>(Expression<TDelegate> lambda, ParameterExpression parameter, ParameterExpression replacement)
		{
			var parameters = lambda.Parameters.ToArray();
			for (var i = 0; i < parameters.Length; i++)
				if (parameters[i] == parameter) parameters[i] = replacement;
			return Expression.Lambda<TDelegate>(Rewrite(lambda.Body, parameter, replacement), parameters);
		}

		protected override Expression VisitParameter(ParameterExpression node)
		{
			return node == _parameter ? _replacement : base.VisitParameter(node);
		}
	}
}
