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
	}
}
