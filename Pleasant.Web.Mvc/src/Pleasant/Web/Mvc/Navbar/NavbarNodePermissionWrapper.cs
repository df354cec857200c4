/*
 * A wrapper that shows its node only to authenticated users holding any or all of the listed
 * permissions. The user comes from the request and the verifier services come from MVC's
 * DependencyResolver on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using Pleasant.Authorization;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarNodePermissionWrapper : NavbarNodeWrapper
    {
        #region Fields (2)

        private readonly bool _hasAny;
        private readonly IEnumerable<Permission> _permissions;
        #endregion Fields

        #region Constructors (1)

        public NavbarNodePermissionWrapper(INavbarNode innerNode,
            bool hasAny, IEnumerable<Permission> permissions) : base(innerNode)
        {
            if (permissions == null)
            {
                throw new ArgumentNullException("permissions");
            }

            _hasAny = hasAny;
            _permissions = permissions;
        }

        #endregion Constructors

        #region Methods (1)

        // Protected Methods (1) 

        protected override bool CanRenderWrapper(HttpContext httpContext)
        {
            var user = httpContext.User;
            if (user == null || user.Identity == null)
            {
                // No user or identity hides the node.
                return false;
            }

            var authenticationVerifier = DependencyResolver.Current.GetService<IAuthenticationVerifier>();
            if (!authenticationVerifier.IsAuthenticated(user))
            {
                return false;
            }

            var permissionVerifier = DependencyResolver.Current.GetService<IPermissionVerifier>();
            // Example: list {A, B}, user holds only B. With hasAny true, the node shows; with
            // false, it is hidden. Any stops at the first match and All at the first miss.
            return _hasAny ? _permissions.Any(x => permissionVerifier.HasPermission(user, x.Identifier)) : _permissions.All(x => permissionVerifier.HasPermission(user, x.Identifier));
        }

        #endregion Methods
    }
}
