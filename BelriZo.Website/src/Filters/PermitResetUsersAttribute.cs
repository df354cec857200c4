/*
 * Authorizes requests only for identities signed in with the "ResetSignIn" authentication type,
 * and prepares the request for them. When a passive identity of that type is present, it replaces
 * the incoming user. An accepted user becomes HttpContext.User and gets a new BelriZoDataContext
 * stored in HttpContext.Items before AuthorizeUser.Yes is returned.
 */
using System.Security.Claims;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using Microsoft.Owin.Security;
using BelriZo.Business;
using BelriZo.Business.Data;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Filters
{
    public class PermitResetUsersAttribute : PermissionBaseAttribute
    {
        public const string AuthType = "ResetSignIn";

        protected override AuthorizeUser IsAuthorized(IPrincipal user)
        {
            var authenticationManager = System.Web.Mvc.DependencyResolver.Current.GetService<IAuthenticationManager>();
            var httpContext = base.DependencyResolver.GetInstance<HttpContextBase>();

            var passiveIdentity = authenticationManager.GetPassiveIdentity(AuthType);
            if (passiveIdentity != null)
                user = new ClaimsPrincipal(passiveIdentity);

            if (user != null && user.Identity != null && user.Identity.IsAuthenticated && user.Identity.AuthenticationType == AuthType)
            {
                // The client address comes from X-Forwarded-For and falls back to REMOTE_ADDR when
                // that header is empty.
                var remoteIpAddress = httpContext.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                if (string.IsNullOrEmpty(remoteIpAddress))
                    remoteIpAddress = httpContext.Request.ServerVariables["REMOTE_ADDR"];

                httpContext.User = user;
                // A null user id becomes the default value, and each authorization gets a fresh
                // GUID string.
                httpContext.Items["BelriZo_MVC_DataContext"] = new BelriZoDataContext(
                    user.GetUserId().GetValueOrDefault(),
                    user.GetUserName(),
                    remoteIpAddress,
                    System.Guid.NewGuid().ToString(),
                    AuditSessionType.Internal);
                return AuthorizeUser.Yes;
            }

            return AuthorizeUser.No;
        }
    }
}
