/*
 * Decides whether a user may use the proxy features. It checks anything only when the NoProxyTab
 * setting is on. The user must then be signed in, exist in the user repository and hold an access
 * level that grants UseViaProxy. With the setting off, every request is allowed.
 */
using BelriZo.Business;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Proxy.Startup;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using System.Linq;
using System.Security.Principal;
using System.Web;

namespace BelriZo.Website.Filters
{
    /// <summary>
    /// Filter for checking if user allowed to use proxy
    /// </summary>
    public class PermitProxyUserAttribute : PermissionBaseAttribute
    {
        protected override AuthorizeUser IsAuthorized(IPrincipal user)
        {
            var av = new AccessVerifier();
            var globalSettings = Service.Get<IGlobalSettings>();
            if (globalSettings.NoProxyTab)
            {
                using (var scope = new MelveTec.DataScope())
                {
                    var userid = user.GetUserId();
                    // A principal without a user id counts as not logged in, and so does an id
                    // with no matching user row.
                    if (userid == null)
                    {
                        return AuthorizeUser.NOT_LOGGED_IN;
                    }
                    var u = scope.Repository.SingleOrDefault<IUser>(user.GetUserId());
                    if (u == null)
                    {
                        return AuthorizeUser.NOT_LOGGED_IN;
                    }
                    // The verifier checks the user's access levels for UseViaProxy. False means
                    // the user is signed in but lacks that permission.
                    var outcome = av.HasAccessLevelWithPermission(u, x => x.UseViaProxy);
                    if (outcome)
                    {
                        return AuthorizeUser.OK;
                    }
                    return AuthorizeUser.LOGGED_IN_WITHOUT_PERMISSION;
                }
            }
            return AuthorizeUser.OK;
        }
    }
}
