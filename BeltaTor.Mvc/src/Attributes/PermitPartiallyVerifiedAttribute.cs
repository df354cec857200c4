/*
 * Lets a request through only when the verification identity loaded by the sign-in manager has a
 * "BeltaTor.PartiallyVerified" claim whose value equals this attribute's purpose. On success that
 * identity becomes the OWIN authentication user for the rest of the request. Otherwise a sign-in
 * timeout error alert is queued and the request is treated as not logged in.
 */
using CommonServiceLocator;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.AlertMessenger;
using Pleasant.Web.Mvc.Attributes;
using BeltaTor.Mvc.Localization;
using System;
using System.Security.Principal;
using System.Web;

namespace BeltaTor.Mvc.Attributes
{
    public class PermitPartiallyVerifiedAttribute : PermissionBaseAttribute
    {
        public string Purpose { get; private set; }

        public PermitPartiallyVerifiedAttribute(string purpose)
            : base()
        {
            // An empty purpose is rejected just like null, because the purpose is compared as an
            // exact claim value in IsAuthorized.
            if (string.IsNullOrEmpty(purpose))
            {
                throw new ArgumentNullException("purpose");
            }

            this.Purpose = purpose;
        }

        protected override AuthorizeUser IsAuthorized(IPrincipal user)
        {
            var identity = DependencyResolver.GetInstance<ISignInManager>().LoadVerificationIdentity();
            var context = DependencyResolver.GetInstance<HttpContextBase>();
            if (identity == null || !identity.HasClaim("BeltaTor.PartiallyVerified", Purpose))
            {
                context.MvcAlertMessenger().Error(BeltaTor_Mvc_Resources.SignInFail, BeltaTor_Mvc_Resources.SignInTimeoutMessage);
                return AuthorizeUser.IsNotLoggedIn;
            }
            // Replacing the OWIN user lets later code in this request see the partially verified
            // identity as the current principal.
            context.GetOwinContext().Authentication.User = new System.Security.Claims.ClaimsPrincipal(identity);
            return AuthorizeUser.Authorized;
        }
    }
}
