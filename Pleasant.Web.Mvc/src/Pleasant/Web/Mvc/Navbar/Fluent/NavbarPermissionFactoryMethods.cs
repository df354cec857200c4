/*
 * Fluent extension methods that attach a visibility condition to a node factory by queuing a
 * NavbarNodeWrapperFactory through AddWrapper. None of them builds a node: each lambda receives
 * the node later, when the factory applies its wrapper factories, and wraps it in a permission or
 * authentication wrapper. Chaining several calls stacks several wrappers, and the node shows only
 * if all of them agree.
 */
using Pleasant.Authorization;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    public static class NavbarPermissionFactoryMethods
    {
        #region Methods (7)

        // Public Methods (7) 

        public static T IfUserHasAnyPermissions<T>(this T factory, params Permission[] permissions) where T : NavbarNodeFactory
        {
            return factory.AddWrapper(new NavbarNodeWrapperFactory(node => new NavbarNodePermissionWrapper(node, true, permissions)));
        }

        public static T IfUserHasAllPermissions<T>(this T factory, params Permission[] permissions) where T : NavbarNodeFactory
        {
            return factory.AddWrapper(new NavbarNodeWrapperFactory(node => new NavbarNodePermissionWrapper(node, false, permissions)));
        }

        public static T IfUserLacksAnyPermissions<T>(this T factory, params Permission[] permissions) where T : NavbarNodeFactory
        {
            return factory.AddWrapper(new NavbarNodeWrapperFactory(node => new NavbarNodeLacksPermissionWrapper(node, true, permissions)));
        }

        public static T IfUserLacksAllPermissions<T>(this T factory, params Permission[] permissions) where T : NavbarNodeFactory
        {
            return factory.AddWrapper(new NavbarNodeWrapperFactory(node => new NavbarNodeLacksPermissionWrapper(node, false, permissions)));
        }

        /// <summary>
        /// These arrays are not params, so callers pass them explicitly; null arrays are only
        /// rejected by the wrapper's constructor once the lambda runs.
        /// </summary>
        public static T IfUserHasOrLacksPermissions<T>(this T factory, bool hasAny, Permission[] permissionsToHave, bool lacksAny, Permission[] permissionsToLack) where T : NavbarNodeFactory
        {
            return factory.AddWrapper(new NavbarNodeWrapperFactory(node => new NavbarNodeHasOrLacksPermissionWrapper(node, hasAny, permissionsToHave, lacksAny, permissionsToLack)));
        }

        public static T IfUserIsAuthenticated<T>(this T factory) where T : NavbarNodeFactory
        {
            return factory.AddWrapper(new NavbarNodeWrapperFactory(node => new NavbarNodeUserAuthenticatedWrapper(node)));
        }

        public static T IfUserIsAnonymous<T>(this T factory) where T : NavbarNodeFactory
        {
            return factory.AddWrapper(new NavbarNodeWrapperFactory(node => new NavbarNodeUserAnonymousWrapper(node)));
        }
        #endregion Methods
    }
}
