using System;

namespace Pleasant.Web.Mvc.Attributes
{
	/// <summary>
	/// Lets the responses of a controller or action be cached: the default no-cache filter leaves
	/// them alone.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true)]
	public sealed class DisableNoCacheFilterAttribute : Attribute
	{
	}
}
