using System.Web;

namespace Prisavo.Web.Mvc.Navbar
{
	/// <summary>
	/// Represents a node that's wrapped by a filter that only includes the node if the current user is authenticated.
	/// </summary>
	public class NavbarNodeUserAuthenticatedWrapper : NavbarNodeWrapper
	{
		public NavbarNodeUserAuthenticatedWrapper(INavbarNode innerNode) : base(innerNode) { }

		protected override bool CanRenderWrapper(HttpContext httpContext)
		{
			// A missing user or identity counts as not signed in, the exact opposite of the
			// anonymous wrapper.
			return httpContext.User != null && httpContext.User.Identity != null && httpContext.User.Identity.IsAuthenticated;
		}
	}
}
