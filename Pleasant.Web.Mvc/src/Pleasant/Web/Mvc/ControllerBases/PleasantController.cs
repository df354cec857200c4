using System.Web.Mvc;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.AlertMessenger;

namespace Pleasant.Web.Mvc.ControllerBases
{
    /// <summary>
    /// Base of the controllers: the alerts of the request, which survive a redirect, and redirects
    /// that stay on this site.
    /// </summary>
    public abstract class PleasantController : Controller
    {
        protected virtual IAlertMessenger AlertMessenger
        {
            get { return HttpContext.MvcAlertMessenger(); }
        }

        /// <summary>
        /// Redirects to returnUrl when it is a URL of this site, else to the fallback.
        /// </summary>
        protected RedirectResult RedirectToLocal(string returnUrl, string fallbackUrl = "~/")
        {
            return Redirect(Url.IsLocalUrl(returnUrl) ? returnUrl : fallbackUrl);
        }

        protected override void OnResultExecuted(ResultExecutedContext filterContext)
        {
            // The location tells a redirect: Mono clears IsRequestBeingRedirected as Redirect returns.
            if (filterContext.HttpContext.Response.RedirectLocation != null)
            {
                filterContext.HttpContext.MvcAlertMessenger().KeepForRedirect();
            }
            base.OnResultExecuted(filterContext);
        }
    }
}
