/*
 * Before each action, stores whether the user holds the administer-users permission and whether
 * activation has expired in ViewData as IsAdministrator and IsExpired, which HtmlExtensions reads
 * back; it never rejects a request.
 */
using System.Security.Principal;
using System.Web.Mvc;
using BelriZo.Business.Data;
using Pleasant.Extensions;
using BeltaTor;

namespace BelriZo.Website.Controllers.Filters
{
	public class ViewDataFilterAttribute : AuthorizeAttribute
	{
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            IPrincipal user = filterContext.HttpContext.User;
            filterContext.Controller.ViewData["IsAdministrator"] = user.HasPermission(new BeltaTor.AdministerUsersPermission());
            filterContext.Controller.ViewData["IsExpired"] = PasswordServerActivation.IsExpired;
        }
    }
}
