/*
 * Lets every request through: AuthorizeCore returns true without asking about the user.
 */
using System.Web;

namespace Pleasant.Web.Mvc.Attributes
{
	public class PermitAllUsersAttribute : PermissionBaseAttribute
	{
		protected override bool AuthorizeCore(HttpContextBase httpContext)
		{
			return true;
		}
	}
}
