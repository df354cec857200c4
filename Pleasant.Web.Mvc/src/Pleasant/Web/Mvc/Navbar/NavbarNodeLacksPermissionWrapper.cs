/*
 * A wrapper that shows its node to users who lack listed permissions. Requests with no user or
 * identity, and users the authentication verifier rejects, always see it. Authenticated users see
 * it when they lack at least one permission (lacksAny true) or every permission (false).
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
    public class NavbarNodeLacksPermissionWrapper : NavbarNodeWrapper
    {
        #region Fields (2)

        private readonly bool _lacksAny;
        private readonly IEnumerable<Permission> _permissions;
        #endregion Fields

        #region Constructors (1)

        public NavbarNodeLacksPermissionWrapper(INavbarNode innerNode,
            bool lacksAny, IEnumerable<Permission> permissions) : base(innerNode)
        {
            if (permissions == null)
            {
                throw new ArgumentNullException("permissions");
            }

            _lacksAny = lacksAny;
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
                // The reverse of the permission wrapper: no user counts as lacking everything, so
                // the node shows.
                return true;
            }

            var authenticationVerifier = DependencyResolver.Current.GetService<IAuthenticationVerifier>();
            if (!authenticationVerifier.IsAuthenticated(user))
            {
                return true;
            }

            var permissionVerifier = DependencyResolver.Current.GetService<IPermissionVerifier>();
            // Example: list {A, B}, user holds A. With lacksAny true, B is missing, so the node
            // shows; with false, A is held, so it is hidden. An empty list hides with true and
            // shows with false.
            return _lacksAny ? _permissions.Any(x => !permissionVerifier.HasPermission(user, x.Identifier)) : _permissions.All(x => !permissionVerifier.HasPermission(user, x.Identifier));
        }

        #endregion Methods
    }
}
