/*
 * Builds a per-request operation context from an OWIN context. Build picks the principal from
 * cookie authentication, or falls back to an "ApplicationBasicOAuth" authentication. It then reads
 * the audit session id and session type from that principal's claims and takes the client IP from
 * the request. BuildIdentity and the explicit IIdentityMvcOperationContextProvider.Build both wrap
 * that result, together with a new IdentityMvcOperationContext, in a BelriZoWebOperationContext.
 */
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Website.Helpers;
using Pleasant.Extensions;
using BeltaTor.Mvc;
using Microsoft.Owin;
using Pleasant.Context;
using System.Security.Principal;

namespace BelriZo.Website
{
    public class BelriZoWebOperationContextProvider : IBelriZoWebOperationContextProvider, IIdentityMvcOperationContextProvider
    {
        /// <summary>
        /// The ambient context goes into every BelriZoOperationContext, and the site name provider
        /// goes into every IdentityMvcOperationContext.
        /// </summary>
        public BelriZoWebOperationContextProvider(IAmbientContext ambientContext, ISiteNameProvider siteNameProvider)
        {
            AmbientContext = ambientContext;
            SiteNameProvider = siteNameProvider;
        }

        private IAmbientContext AmbientContext { get; }

        private ISiteNameProvider SiteNameProvider { get; }

        public IBelriZoIdentityOperationContext BuildIdentity(IOwinContext context)
        {
            return new BelriZoWebOperationContext(Build(context), new IdentityMvcOperationContext(context, SiteNameProvider));
        }

        public IBelriZoOperationContext Build(IOwinContext context)
        {
            var user = context.Authentication.User;

            // A null user and an unauthenticated user both trigger the fallback.
            if(!(user?.Identity.IsAuthenticated ?? false))
            {
                // If we failed to get a user from cookies, perhaps they tried to auth via OAuth
                var authenticateResult = context.Authentication.AuthenticateAsync("ApplicationBasicOAuth").Result;

                // Set the principal to the one from the OAuth call
                if (authenticateResult != null)
                {
                    // If the fallback returns null, user keeps its earlier value, which may be an
                    // unauthenticated principal, and the claims below are read from it.
                    user = authenticateResult.Identity.ToPrincipal();
                }
            }

            // A null user gives a null session id.
            var sessionId = user?.FindFirstClaimValue("AuditSessionId");
            // RestApi wins over Reset, which wins over Web; a null user yields Web.
            var sessionType = user != null && user.FindFirstClaimValue("ApiAuditSession") != null
                ? AuditSessionType.RestApi : user?.FindFirstClaimValue("ResetUser") != null 
                    ? AuditSessionType.Reset
                    : AuditSessionType.Web;

            string userIp = RequestHelper.GetClientIpAddress(context);
            return new BelriZoOperationContext(AmbientContext, user, sessionType, userIp, null, sessionId, null);
        }

        IIdentityMvcOperationContext IIdentityMvcOperationContextProvider.Build(IOwinContext context)
        {
            // This is the same construction as BuildIdentity; every call creates both contexts
            // anew.
            return new BelriZoWebOperationContext(Build(context), new IdentityMvcOperationContext(context, SiteNameProvider));
        }
    }
}
