using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Filters
{
	/// <summary>
	/// Provides the base for all Authorize attributes in Pleasant Web
	/// </summary>
	public abstract class PermissionBaseAttribute : AuthorizeAttribute
	{
		protected PermissionBaseAttribute()
			: base()
		{
		}
	}
}
