using System.Net;
using System.Web.Mvc;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.Config;

namespace Pleasant.Web.Mvc.Filters
{
	/// <summary>
	/// Guards the actions that carry no permission attribute (nor MVC's AllowAnonymous), on themselves
	/// or their controller: with Permission required nobody reaches them, with Authentication required
	/// only signed-in users do.
	/// </summary>
	public class GlobalMandatoryPermissionFilter : IAuthorizationFilter
	{
		public GlobalMandatoryPermissionFilter(RequiredAuthorization requiredAuthorization = RequiredAuthorization.Permission)
		{
			RequiredAuthorization = requiredAuthorization;
		}

		public RequiredAuthorization RequiredAuthorization { get; private set; }

		public void OnAuthorization(AuthorizationContext filterContext)
		{
			if (RequiredAuthorization == RequiredAuthorization.None ||
			    filterContext.ActionDescriptor.IsDefined(typeof(PermissionBaseAttribute), true) ||
			    filterContext.ActionDescriptor.ControllerDescriptor.IsDefined(typeof(PermissionBaseAttribute), true) ||
			    filterContext.ActionDescriptor.IsDefined(typeof(AllowAnonymousAttribute), true))
				return;

			var user = filterContext.HttpContext.User;
			var authenticated = user != null && user.Identity != null && DependencyResolver.Current.GetService<IAuthenticationVerifier>().IsAuthenticated(user);
			if (!authenticated)
				filterContext.Result = new HttpUnauthorizedResult();
			else if (RequiredAuthorization == RequiredAuthorization.Permission)
				filterContext.Result = new HttpStatusCodeResult(HttpStatusCode.Forbidden);
		}
	}
}
