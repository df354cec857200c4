using System;
using System.Linq;
using System.Linq.Expressions;

namespace Pleasant.Reflection
{
	/// <summary>
	/// Builds and takes apart property access lambdas.
	/// </summary>
	public static class ExpressionBuilder
	{
		/// <summary>
		/// Removes a Convert to object from the top of the expression (as the compiler adds for a
		/// value type returned as object).
		/// </summary>
		public static Expression StripConvertToObject(this Expression expression)
		{
			return expression.NodeType == ExpressionType.Convert && expression.Type == typeof(object)
				? ((UnaryExpression)expression).Operand
				: expression;
		}

		/// <summary>
		/// The member access of a lambda such as m =&gt; m.A.B; with ignoreConvert a Convert around it
		/// is skipped.
		/// </summary>
		/// <exception cref="ArgumentNullException">lambda is null.</exception>
		/// <exception cref="ArgumentException">The body is no member access.</exception>
		public static MemberExpression GetMemberExpression(LambdaExpression lambda, bool ignoreConvert)
		{
			if (lambda == null) throw new ArgumentNullException(nameof(lambda));
			var body = lambda.Body;
			if (ignoreConvert && (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked))
				body = ((UnaryExpression)body).Operand;
			return body as MemberExpression ?? throw new ArgumentException("The expression is no member access: " + lambda, nameof(lambda));
		}

		/// <summary>
		/// Turns m =&gt; m.A.B into (m, value) =&gt; m.A.B = value, value being of valueType.
		/// </summary>
		public static LambdaExpression ConvertPropertyGetterIntoSetter(Type valueType, LambdaExpression getter, bool ignoreConvert)
		{
			var member = GetMemberExpression(getter, ignoreConvert);
			var value = Expression.Parameter(valueType, "value");
			Expression assigned = value;
			if (valueType != member.Type)
				assigned = Expression.Convert(value, member.Type);
			return Expression.Lambda(Expression.Assign(member, assigned), getter.Parameters[0], value);
		}

		/// <summary>
		/// Turns m =&gt; m.A.B into (m, value) =&gt; m.A.B = value.
		/// </summary>
		public static Expression<Action<T, TValue>> ConvertPropertyGetterIntoSetter<T, TValue>(this Expression<Func<T, TValue>> getter, bool ignoreConvert)
		{
			var setter = ConvertPropertyGetterIntoSetter(typeof(TValue), getter, ignoreConvert);
			return Expression.Lambda<Action<T, TValue>>(setter.Body, setter.Parameters);
		}

		/// <summary>
		/// x =&gt; x.A.B.C for the path "A.B.C"; with convert the result is converted to TResult.
		/// </summary>
		public static Expression<Func<T, TResult>> PropertyChain<T, TResult>(string path, bool convert)
		{
			var parameter = Expression.Parameter(typeof(T), "x");
			Expression body = path.Split('.').Aggregate((Expression)parameter, Expression.PropertyOrField);
			if (convert && body.Type != typeof(TResult))
				body = Expression.Convert(body, typeof(TResult));
			return Expression.Lambda<Func<T, TResult>>(body, parameter);
		}
	}
}
