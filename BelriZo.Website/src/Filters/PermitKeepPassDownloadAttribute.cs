using BelriZo.Business;
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc.Attributes;
using System;
using System.Security.Principal;
using System.Web;

namespace BelriZo.Website.Filters
{
    /// <summary>
    /// Attribute to handle permission checks for the Keepass download controller
    /// </summary>
    public class PermitKeepPassDownloadAttribute : PermissionAttribute
    {
        /// <summary>
        /// Attribute used to inject the client download permission
        /// </summary>
        public PermitKeepPassDownloadAttribute()
            : base("3ECE24F1-101D-4715-86F1-517C84C4FFDF")
        {
        }

        protected override AuthorizeUser IsAuthorized(IPrincipal user)
        {
            var globalSettings = Service.Get<IGlobalSettings>();
            // The client download permission is enforced only when the client tab is hidden;
            // otherwise every caller is let through.
            if (globalSettings.NoClientTab)
            {
                return base.IsAuthorized(user);
            }

            return AuthorizeUser.OK;
        }
    }
}
