namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    /// <summary>
    /// Exposes an interface that allows you to work with a group of navbar nodes.
    /// This is a weird dependency, as it needs to be able to tell which group it is dealing with
    /// so it stores the factory for it.
    /// </summary>
    public class NavbarGroupListFactory
    {
        /// <summary>
        /// Gives the fluent extension methods access to the group whose Children they change.
        /// </summary>
        protected internal NavbarGroupFactory GroupFactory { get; private set; }

        protected internal NavbarGroupListFactory(NavbarGroupFactory groupFactory)
        {
            GroupFactory = groupFactory;
        }
    }
}
