using Pleasant.Authorization;

namespace Prisavo.Web.Mvc.Navbar.Fluent
{
    /// <summary>
    /// Extension methods for the NavbarNodeFactory class to support permission authorization.
    /// </summary>
    public static class NavbarPermissionFactoryMethods
    {
        /// <summary>
        /// Applies a wrapper around the factory's current node that will only display it if the user has any
        /// of the specified permissions.
        /// </summary>
        /// <typeparam name="T">NavbarNodeFactory or subclass.</typeparam>
        /// <param name="factory">The factory object.</param>
        /// <param name="permissions">Domain object permissions.</param>
        /// <returns>The NavbarNodeFactory object, to facilitate method chaining.</returns>
        public static T IfUserHasAnyPermissions<T>(this T factory, params Permission[] permissions) where T : NavbarNodeFactory
        {
            // The permissions array is captured by the lambda and shared with the wrapper, so
            // changes made to it later show up in the render-time check.
            return factory.AddWrapper(node => new NavbarNodePermissionWrapper(node, true, permissions));
        }

        /// <summary>
        /// Applies a wrapper around the factory's current node that will only display it if the user has all of
        /// the specified permissions.
        /// </summary>
        /// <typeparam name="T">NavbarNodeFactory or subclass.</typeparam>
        /// <param name="factory">The factory object.</param>
        /// <param name="permissions">Domain object permissions.</param>
        /// <returns>The NavbarNodeFactory object, to facilitate method chaining.</returns>
        public static T IfUserHasAllPermissions<T>(this T factory, params Permission[] permissions) where T : NavbarNodeFactory
        {
            // With false the wrapper needs every permission; given a user with A only, {A, B}
            // hides the node.
            return factory.AddWrapper(node => new NavbarNodePermissionWrapper(node, false, permissions));
        }

        /// <summary>
        /// Applies a wrapper around the factory's current node that will only display it if the user lacks any
        /// of the specified permissions.
        /// </summary>
        /// <typeparam name="T">NavbarNodeFactory or subclass.</typeparam>
        /// <param name="factory">The factory object.</param>
        /// <param name="permissions">Domain object permissions.</param>
        /// <returns>The NavbarNodeFactory object, to facilitate method chaining.</returns>
        public static T IfUserLacksAnyPermissions<T>(this T factory, params Permission[] permissions) where T : NavbarNodeFactory
        {
            // Passing no permissions gives an empty array, and with lacksAny true an empty list
            // never shows the node.
            return factory.AddWrapper(node => new NavbarNodeLacksPermissionWrapper(node, true, permissions));
        }

        /// <summary>
        /// Applies a wrapper around the factory's current node that will only display it if the user lacks all of
        /// the specified permissions.
        /// </summary>
        /// <typeparam name="T">NavbarNodeFactory or subclass.</typeparam>
        /// <param name="factory">The factory object.</param>
        /// <param name="permissions">Domain object permissions.</param>
        /// <returns>The NavbarNodeFactory object, to facilitate method chaining.</returns>
        public static T IfUserLacksAllPermissions<T>(this T factory, params Permission[] permissions) where T : NavbarNodeFactory
        {
            // With false the user must hold none of them; given a user with B, {A, B} hides the
            // node, while an empty list always shows it.
            return factory.AddWrapper(node => new NavbarNodeLacksPermissionWrapper(node, false, permissions));
        }

        /// <summary>
        /// Applies a wrapper around the factory's current node that will only display it if the user has/lacks
        /// the specified permissions.
        /// </summary>
        /// <typeparam name="T">NavbarNodeFactory or subclass.</typeparam>
        /// <param name="factory">The factory object.</param>
        /// <param name="hasAny">If <c>true</c>, the node will only be displayed if the user has any permissions in <c>permissionsToHave</c>; if <c>false</c>, the user must have all permissions in <c>permissionsToHave</c>.</param>
        /// <param name="permissionsToHave">Domain object permissions.</param>
        /// <param name="lacksAny">If <c>true</c>, the node will only be displayed if the user lacks any permissions in <c>permissionsToLack</c>; if <c>false</c>, the user must lack all permissions in <c>permissionsToLack</c>.</param>
        /// <param name="permissionsToLack">Domain object permissions.</param>
        /// <returns>The NavbarNodeFactory object, to facilitate method chaining.</returns>
        public static T IfUserHasOrLacksPermissions<T>(this T factory, bool hasAny, Permission[] permissionsToHave, bool lacksAny, Permission[] permissionsToLack) where T : NavbarNodeFactory
        {
            // Neither array is params here, so a null array reaches the wrapper and throws
            // ArgumentNullException when the wrapper is built.
            return factory.AddWrapper(node => new NavbarNodeHasOrLacksPermissionWrapper(node, hasAny, permissionsToHave, lacksAny, permissionsToLack));
        }

		/// <summary>
		/// Applies a wrapper around the factory's current node that will only display it if the user is authenticated.
		/// </summary>
		/// <typeparam name="T">NavbarNodeFactory or subclass.</typeparam>
		/// <param name="factory">The factory object.</param>
		/// <returns>The NavbarNodeFactory object, to facilitate method chaining.</returns>
		public static T IfUserIsAuthenticated<T>(this T factory) where T : NavbarNodeFactory
		{
			// The node shows only for a principal whose identity is present and authenticated.
			return factory.AddWrapper(node => new NavbarNodeUserAuthenticatedWrapper(node));
		}

		/// <summary>
		/// Applies a wrapper around the factory's current node that will only display it if the user is anonymous.
		/// </summary>
		/// <typeparam name="T">NavbarNodeFactory or subclass.</typeparam>
		/// <param name="factory">The factory object.</param>
		/// <returns>The NavbarNodeFactory object, to facilitate method chaining.</returns>
		public static T IfUserIsAnonymous<T>(this T factory) where T : NavbarNodeFactory
		{
			// The node shows when the principal or identity is missing or not authenticated.
			return factory.AddWrapper(node => new NavbarNodeUserAnonymousWrapper(node));
		}
	}
}
