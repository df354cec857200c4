/*
 * A wrapper that shows its node to an authenticated user who either meets the "have" condition or,
 * failing that, meets the "lack" condition. Each boolean chooses any versus all for its list.
 * Users and verifier services are read from the request and MVC's DependencyResolver on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Pleasant.Authorization;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarNodeHasOrLacksPermissionWrapper : NavbarNodeWrapper
    {
        #region Fields (4)

        private readonly bool _hasAny;
        private readonly bool _lacksAny;
        private readonly IEnumerable<Permission> _permissionsToHave;
        private readonly IEnumerable<Permission> _permissionsToLack;
        #endregion Fields

        #region Constructors (1)

        public NavbarNodeHasOrLacksPermissionWrapper(INavbarNode innerNode,
            bool hasAny, IEnumerable<Permission> permissionsToHave,
            bool lacksAny, IEnumerable<Permission> permissionsToLack) : base(innerNode)
        {
            // Both lists are required, though either may be empty.
            if (permissionsToHave == null)
            {
                throw new ArgumentNullException("permissionsToHave");
            }

            if (permissionsToLack == null)
            {
                throw new ArgumentNullException("permissionsToLack");
            }

            _hasAny = hasAny;
            _lacksAny = lacksAny;
            _permissionsToHave = permissionsToHave;
            _permissionsToLack = permissionsToLack;
        }

        #endregion Constructors

        #region Methods (1)

        // Protected Methods (1) 

        protected override bool CanRenderWrapper(HttpContext httpContext)
        {
            var user = httpContext.User;
            if (user == null || user.Identity == null)
            {
                // Without a user or identity the node is hidden, whatever the lists say.
                return false;
            }

            // Resolved per call; the resolver must have these services registered.
            var authenticationVerifier = DependencyResolver.Current.GetService<IAuthenticationVerifier>();
            if (!authenticationVerifier.IsAuthenticated(user))
            {
                return false;
            }

            var permissionVerifier = DependencyResolver.Current.GetService<IPermissionVerifier>();
            if (!(_hasAny ? _permissionsToHave.Any(x => permissionVerifier.HasPermission(user, x.Identifier)) : _permissionsToHave.All(x => permissionVerifier.HasPermission(user, x.Identifier))))
            {
                return _lacksAny ? _permissionsToLack.Any(x => !permissionVerifier.HasPermission(user, x.Identifier)) : _permissionsToLack.All(x => !permissionVerifier.HasPermission(user, x.Identifier));
            }
            
            return true;
        }

        #endregion Methods
    }
}
