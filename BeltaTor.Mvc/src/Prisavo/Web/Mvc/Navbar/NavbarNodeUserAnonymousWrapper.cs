using System.Web;

namespace Prisavo.Web.Mvc.Navbar
{
	/// <summary>
	/// Represents a node that's wrapped by a filter that only includes the node if the current user is not authenticated.
	/// </summary>
	public class NavbarNodeUserAnonymousWrapper : NavbarNodeWrapper
	{
		public NavbarNodeUserAnonymousWrapper(INavbarNode innerNode) : base(innerNode) { }

		protected override bool CanRenderWrapper(HttpContext httpContext)
		{
			// A missing user or identity counts as anonymous, so the node shows when no principal
			// is set.
			return httpContext.User == null || httpContext.User.Identity == null || !httpContext.User.Identity.IsAuthenticated;
		}
	}
}
