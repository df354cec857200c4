using Pleasant.Web.Mvc.Navbar.Fluent;

namespace Pleasant.Web.Mvc.Navbar
{
    /// <summary>
    /// The root list factory that each INavbarProvider adds its nodes to when the navbar is built
    /// </summary>
    public sealed class NavbarFactory : NavbarGroupListFactory
    {
        /// <summary>
        /// Internal so that only Navbar.Build creates the root list factory handed to providers.
        /// </summary>
        internal NavbarFactory(NavbarGroupFactory baseFactory) : base(baseFactory)
        {
        }
    }
}
