/*
 * Builds the per-request BelriZoDataContext for MVC actions from the signed-in user, client IP and
 * session id. It publishes that context to the ambient context provider and to HttpContext.Items.
 * It runs at the authorization stage, so the context is in place before action filters and the
 * action itself.
 */
using BelriZo.Business;
using BelriZo.Localization;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using System;
using System.Web;
using System.Web.Mvc;

namespace BelriZo.Website.Controllers.Filters
{
    public class BelriZoDataContextMvcFilterAttribute : AuthorizeAttribute
    {
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            // A null filter context, a missing HttpContext or missing session state each throw. A
            // session is required because its id becomes part of the data context.
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }

            var httpContext = filterContext.HttpContext;

            if (httpContext == null)
            {
                throw new InvalidOperationException(BelriZo_Website_Resources.HttpContextMustBeValid);
            }

            var session = httpContext.Session;

            if (session == null)
            {
                throw new InvalidOperationException(BelriZo_Website_Resources.SessionStateMustBeValidActive);
            }

            var principal = httpContext.User;
            // Anonymous requests get Guid.Empty and the name "anonymous". An authenticated
            // principal whose user id is null makes .Value throw.
            var context = new BelriZoDataContext(
                principal.Identity.IsAuthenticated ? principal.GetUserId().Value : Guid.Empty,
                principal.Identity.IsAuthenticated ? principal.GetUserName() : "anonymous",
             Helpers.RequestHelper.GetClientIpAddress(httpContext.Request),
                session.SessionID, BelriZo.Business.Data.AuditSessionType.Web);

            Service.Get<AmbientBelriZoDataContextProvider>().SetContext(context);

            // The context is kept under this key so later code in the same request can read it
            // from HttpContext.Items.
            filterContext.HttpContext.Items["BelriZo_MVC_DataContext"] = context;
        }
    }
}
