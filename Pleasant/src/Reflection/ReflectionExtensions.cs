using System.Reflection;

namespace Pleasant.Reflection
{
	public static class ReflectionExtensions
	{
		/// <summary>
		/// Calls an instance method of the object, public or not, by name and argument count.
		/// </summary>
		public static TResult InvokeMethod<TResult>(this object target, string methodName, params object[] args)
		{
			return Core.CoreReflection.InvokeReflectedMethod<TResult>(target, methodName, args);
		}

		/// <summary>
		/// The value of an instance property of the object, public or not, by name.
		/// </summary>
		public static object GetPropertyValue(this object target, string propertyName)
		{
			return target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target, null);
		}

		public static T GetPropertyValue<T>(this object target, string propertyName)
		{
			return (T)target.GetPropertyValue(propertyName);
		}

		/// <summary>
		/// Sets an instance property of the object, public or not, by name.
		/// </summary>
		public static void SetPropertyValue(this object target, string propertyName, object value)
		{
			target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value, null);
		}
	}
}
