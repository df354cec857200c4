using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Pleasant.Core
{
	/// <summary>
	/// Reaches members by name, public or not.
	/// </summary>
	public static class CoreReflection
	{
		/// <summary>
		/// Instance members of any access; static members are not matched by these flags.
		/// </summary>
		private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A compiled getter of the named property of T.</summary>
		public static Func<T, TResult> GetPropertyGetter<T, TResult>(string propertyName)
		{
			// Expression.Convert lets TResult differ from the property's type, for example reading
			// an int property as object.
			var parameter = Expression.Parameter(typeof(T), "x");
			return Expression.Lambda<Func<T, TResult>>(
				Expression.Convert(Expression.Property(parameter, propertyName), typeof(TResult)), parameter).Compile();
		}

		public static TResult InvokeReflectedMethod<TResult>(object target, string methodName, params object[] args)
		{
			// The first method with this name and as many parameters as args is taken; overloads
			// of one count are not told apart, and no match throws.
			var method = target.GetType().GetMethods(AnyInstance).First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			return (TResult)method.Invoke(target, args);
		}

		public static void SetReflectedPropertyValue(object target, string propertyName, object value)
		{
			target.GetType().GetProperty(propertyName, AnyInstance).SetValue(target, value, null);
		}

		public static T GetReflectedStaticFieldValue<T>(Type type, string fieldName)
		{
			return (T)type.GetField(fieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
		}
	}

}
