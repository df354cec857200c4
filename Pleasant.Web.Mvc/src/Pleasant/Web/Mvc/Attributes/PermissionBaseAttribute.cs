using System.Net;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using CommonServiceLocator;
using Pleasant.Extensions;

namespace Pleasant.Web.Mvc.Attributes
{
	/// <summary>
	/// Provides the base for all Authorize attributes in Pleasant Web, on MVC and Web API
	/// controllers alike.
	/// </summary>
	public abstract class PermissionBaseAttribute : AuthorizeAttribute, System.Web.Http.Filters.IAuthorizationFilter
	{
		protected PermissionBaseAttribute()
			: base()
		{
		}

		/// <summary>
		/// The services of the current request, through the MVC dependency resolver.
		/// </summary>
		protected IServiceLocator DependencyResolver
		{
			get { return new DependencyResolverServiceLocator(System.Web.Mvc.DependencyResolver.Current); }
		}

		/// <summary>
		/// By default any user that the registered IAuthenticationVerifier counts as signed in is
		/// allowed, and everyone else is denied.
		/// </summary>
		protected virtual AuthorizeUser IsAuthorized(IPrincipal user)
		{
			return user != null && user.Identity != null && DependencyResolver.GetInstance<IAuthenticationVerifier>().IsAuthenticated(user)
				? AuthorizeUser.Allow
				: AuthorizeUser.Deny;
		}

		/// <summary>
		/// The outcome is kept in the request's items under this attribute, for
		/// HandleUnauthorizedRequest.
		/// </summary>
		protected override bool AuthorizeCore(HttpContextBase httpContext)
		{
			var outcome = IsAuthorized(httpContext.User);
			httpContext.Items[this] = outcome;
			return outcome == AuthorizeUser.Allow;
		}

		/// <summary>
		/// A denied user gets the 401 that sends them to sign in, a rejected one a 403. Alerts sent
		/// while checking wait for the next page.
		/// </summary>
		protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
		{
			filterContext.HttpContext.MvcAlertMessenger().KeepForRedirect();
			if (filterContext.HttpContext.Items[this] as AuthorizeUser? == AuthorizeUser.Reject)
			{
				filterContext.Result = new HttpStatusCodeResult(HttpStatusCode.Forbidden);
				return;
			}
			base.HandleUnauthorizedRequest(filterContext);
		}

		/// <summary>
		/// On a Web API action: a denied caller gets 401, a rejected one 403.
		/// </summary>
		System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> System.Web.Http.Filters.IAuthorizationFilter.ExecuteAuthorizationFilterAsync(
			System.Web.Http.Controllers.HttpActionContext actionContext, System.Threading.CancellationToken cancellationToken, System.Func<System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage>> continuation)
		{
			var outcome = IsAuthorized(actionContext.RequestContext.Principal);
			if (outcome == AuthorizeUser.Allow)
				return continuation();
			return System.Threading.Tasks.Task.FromResult(new System.Net.Http.HttpResponseMessage(outcome == AuthorizeUser.Reject ? HttpStatusCode.Forbidden : HttpStatusCode.Unauthorized));
		}

		/// <summary>
		/// Whether the attribute lets the request through, without acting on a refusal.
		/// </summary>
		public static bool IsAuthorized(PermissionBaseAttribute attribute, HttpContext httpContext)
		{
			return attribute.AuthorizeCore(new HttpContextWrapper(httpContext));
		}
	}
}
