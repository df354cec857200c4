/*
 * Web API counterpart of the MVC data-context filter. At the authorization stage it builds a
 * BelriZoDataContext marked as a RestApi session. It then sets that context as the ambient context
 * and stores it in the request properties.
 */
using BelriZo.Business;
using BelriZo.Localization;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using System;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace BelriZo.Website.Filters
{
    public class BelriZoDataContextWebApiFilterAttribute : AuthorizeAttribute
    {
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            if (actionContext == null)
            {
                throw new ArgumentNullException("actionContext");
            }

            var request = actionContext.Request;

            if (request == null)
            {
                throw new InvalidOperationException(BelriZo_Website_Resources.RequestMustBeValid);
            }

            var principal = actionContext.RequestContext.Principal;
            // Anonymous callers get Guid.Empty and "anonymous". The session id is the
            // OAuth_Session_Id claim when the principal carries one; otherwise RequestHelper
            // derives it from the request.
            var context = new BelriZoDataContext(
              principal.Identity.IsAuthenticated ? principal.GetUserId().Value : Guid.Empty,
              principal.Identity.IsAuthenticated ? principal.GetUserName() : "anonymous",
             Helpers.RequestHelper.GetClientIpAddress(request),
             principal.FindFirstClaimValue("OAuth_Session_Id") ?? Helpers.RequestHelper.GetSessionId(request),
            BelriZo.Business.Data.AuditSessionType.RestApi);

            Service.Get<AmbientBelriZoDataContextProvider>().SetContext(context);

            // The context is stored under this key so later code in the request can read it from
            // Request.Properties.
            actionContext.Request.Properties["BelriZo_WebApi_DataContext"] = context;
        }
    }
}
