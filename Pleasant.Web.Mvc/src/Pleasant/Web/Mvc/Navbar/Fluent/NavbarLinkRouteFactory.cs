using System.Web.Routing;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    /// <summary>
    /// Shared base for links that are resolved through routing and carry extra route values.
    /// </summary>
    public abstract class NavbarLinkRouteFactoryBase : NavbarLinkFactory
    {
        /// <summary>
        /// The values, except for the controller and action, that should be used by the route to link to
        /// </summary>
        protected internal RouteValueDictionary RouteValues { get; private set; }

        protected internal NavbarLinkRouteFactoryBase(string label) : base(label)
        {
            RouteValues = new RouteValueDictionary();
        }
    }

    /// <summary>
    /// Link resolved by route name plus RouteValues. RouteName may stay null.
    /// </summary>
    public class NavbarLinkRouteFactory : NavbarLinkRouteFactoryBase
    {
        protected internal string RouteName { get; set; }

        public NavbarLinkRouteFactory(string label) : base(label)
        {
        }

        /// <summary>
        /// The same RouteValues and HtmlAttributes instances are passed to the node, not copies.
        /// </summary>
        protected override INavbarNode CreateNode(string id, string label)
        {
            return new NavbarLinkRoute(id, label, Description, RouteName, RouteValues,
                        HtmlAttributes);
        }
    }
    /// <summary>
    /// These return T so that chaining keeps the concrete factory type.
    /// </summary>
    public static class NavbarLinkRouteFactoryBaseMethods
    {
        /// <summary>
        /// Add a route value to the route collection be used to locate the target for the link
        /// </summary>
        /// <typeparam name="T">The type of the factory that we should return.  This prevents chaining
        /// issues with the anonymous method where we lose the actual reference to the object</typeparam>
        /// <param name="factory"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static T WithRouteValue<T>(this T factory, string key, object value) where T : NavbarLinkRouteFactoryBase
        {
            // Setting a key again overwrites its value. A null value is stored as given.
            if (string.IsNullOrEmpty(key)) { throw new System.ArgumentNullException("key"); }

            factory.RouteValues[key] = value;
            return factory;
        }
    }
    public static class NavbarLinkRouteFactoryMethods
    {
        /// <summary>
        /// Label validation happens in the base constructor, which throws on null or empty.
        /// </summary>
        public static NavbarLinkRouteFactory AddRouteLink(this NavbarGroupListFactory factory, string label)
        {
            if (factory == null) { throw new System.ArgumentNullException("factory"); }

            var newNodeFactory = new NavbarLinkRouteFactory(label);
            factory.AddNode(newNodeFactory);
            return newNodeFactory;
        }

        /// <summary>
        /// Add a route based link with a label to the navbar, using the specified RouteName
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="label"></param>
        /// <param name="routeName">Optional, pass if you need to specify a route name</param>
        /// <returns></returns>
        public static NavbarLinkRouteFactory AddRouteLink(this NavbarGroupListFactory factory, string label, string routeName)
        {
            // routeName is not validated and may be null.
            return AddRouteLink(factory, label).ToRoute(routeName);
        }

        /// <summary>
        /// Set the RouteName for this NavbarLinkRouteFactory, which can be used to specifiy a
        /// route to be used for link generation
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="factory"></param>
        /// <param name="routeName"></param>
        /// <returns></returns>
        public static T ToRoute<T>(this T factory, string routeName) where T : NavbarLinkRouteFactory
        {
            // Replaces any earlier route name.
            factory.RouteName = routeName;
            return factory;
        }
    }
}
