using System;
using System.Linq.Expressions;
using System.Reflection;

using Pleasant.Reflection;


namespace Pleasant.Extensions
{
	/// <summary>
	/// Extension methods for the <see cref="LambdaExpression"/> type.
	/// </summary>
	public static class LambdaExpressionExtensions
	{
		/// <summary>
		/// Gets the PropertyInfo from an lambda expression.
		/// </summary>
		/// <param name="memberReadExpression">The pure or converted property short-cut.</param>
		/// <param name="ignoreReadConverting">set to <c>true</c> when the expression contains an value-type conversion.</param>
		/// <returns>The <see cref="PropertyInfo"/>.</returns>
		/// <exception cref="System.ArgumentNullException">readMemberExpression is null.</exception>
		public static PropertyInfo GetPropertyInfoFromMemberExpression(this LambdaExpression memberReadExpression, bool ignoreReadConverting)
		{
			// The cast throws InvalidCastException when the member is a field rather than a
			// property.
			return (PropertyInfo)ExpressionBuilder
				.GetMemberExpression(memberReadExpression, ignoreReadConverting).Member;
		}

		/// <summary>
		/// Whether the lambda expression represents a property that has a setter.
		/// </summary>
		/// <param name="memberReadExpression">The pure or converted property short-cut.</param>
		/// <param name="ignoreReadConverting">set to <c>true</c> when the expression contains an value-type conversion.</param>
		/// <returns><c>true</c> when the expression represents a property that has a setter; otherwise <c>false</c>.</returns>
		/// <exception cref="System.ArgumentNullException">readMemberExpression is null.</exception>
		public static bool RepresentsSettableProperty(this LambdaExpression memberReadExpression, bool ignoreReadConverting)
		{
			// GetSetMethod() sees only public setters, so a property with a private setter counts
			// as not settable.
			return ((PropertyInfo)ExpressionBuilder
				.GetMemberExpression(memberReadExpression, ignoreReadConverting).Member)
				.GetSetMethod() != null;
		}

		/// <summary>
		/// Returns the type of the expression, stripping away any convert to object expressions introduced by the compiler.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns>The type of the lambda body.</returns>
		public static Type StrippedType(this LambdaExpression expression)
		{
			// Convert-to-object nodes, such as those from boxing a value type, are stripped so
			// that the underlying type is reported.
			return expression.Body.StripConvertToObject().Type;
		}

		/// <summary>
		/// Returns whether the expression represents a constant.
		/// </summary>
		/// <returns>True if the expression represents a constant value, else false.</returns>
		public static bool IsConstant(this LambdaExpression expression)
		{
			// A boxed constant still counts as a constant, because the convert node is stripped
			// first.
			return expression.Body.StripConvertToObject() is ConstantExpression;
		}

		/// <summary>
		/// If the expression represents a constant, gets the value.
		/// </summary>
		/// <returns>The value expressed by the expression.</returns>
		/// <exception cref="System.ArgumentException">Can't get the value of a non-constant expression.</exception>
		public static object ConstantValue(this LambdaExpression expression)
		{
			if (!expression.IsConstant())
			{
				// Check IsConstant or IsNull first to avoid this exception.
				throw new ArgumentException("Can't get the value of a non-constant expression.", nameof(expression));
			}

			return ((ConstantExpression)expression.Body.StripConvertToObject()).Value;
		}

		/// <summary>
		/// If the expression represents a constant, gets the value as the desired type.
		/// </summary>
		/// <typeparam name="T">The type of the constant.</typeparam>
		/// <returns>The value expressed by the expression.</returns>
		/// <exception cref="System.ArgumentException">Can't get the value of a non-constant expression.</exception>
		/// <exception cref="System.InvalidCastException">Type cast from original not valid.</exception>
		public static T ConstantValue<T>(this LambdaExpression expression)
		{
			// Unboxing requires the exact type, so an int constant read as long throws
			// InvalidCastException.
			return (T)expression.ConstantValue();
		}

		/// <summary>
		/// Returns whether the expression represents a constant null.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns>True if the expression represents a constant null, else false.</returns>
		public static bool IsNull(this LambdaExpression expression)
		{
			// IsConstant is checked first, so a non-constant expression returns false instead of
			// throwing.
			return expression.IsConstant() && expression.ConstantValue() == null;
		}

		/// <summary>
		/// Indicates whether the expression is a constant of the desired type.
		/// </summary>
		/// <typeparam name="T">The type to test for.</typeparam>
		/// <param name="expression">The expression.</param>
		/// <returns>True if the expression represents a value of type T.</returns>
		public static bool Is<T>(this LambdaExpression expression) => typeof (T).IsAssignableFrom(expression.StrippedType());

		/// <summary>
		/// Determines whether the expression is a constant of the desired type.
		/// </summary>
		/// <typeparam name="T">The type to test for.</typeparam>
		/// <param name="expression">The expression.</param>
		/// <returns>True if the expression is a constant of type T, else false.</returns>
		public static bool IsConstant<T>(this LambdaExpression expression)
		{
			// IsConstant<object> is true for every constant, since any stripped type can be
			// assigned to object.
			return expression.IsConstant() && expression.Is<T>();
		}
	}
}
