using JetBrains.Annotations;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    /// <summary>
    /// Link resolved by action and controller. Area defaults to an empty string, so the root area
    /// is used unless InArea sets it.
    /// </summary>
    public class NavbarLinkActionFactory : NavbarLinkRouteFactoryBase
    {
        protected internal string ActionName { get; set; }
        protected internal string ControllerName { get; set; }

        protected internal NavbarLinkActionFactory(string label) : base(label)
        {
            // Set explicitly so the link does not inherit the area of the request that renders it.
            RouteValues.Add("Area", "");
        }

        protected override INavbarNode CreateNode(string id, string label)
        {
            return new NavbarLinkAction(id, label, Description, ActionName, ControllerName, RouteValues,
                                        HtmlAttributes);
        }
    }
    public static class NavbarLinkActionFactoryMethods
    {
        public static NavbarLinkActionFactory AddActionLink(this NavbarGroupListFactory factory, string label)
        {
            if (factory == null) { throw new System.ArgumentNullException("factory"); }

            var newNodeFactory = new NavbarLinkActionFactory(label);
            factory.AddNode(newNodeFactory);
            return newNodeFactory;
        }

        /// <summary>
        /// Add an action based link with a label to the navbar, using the specified actionName and controllerName
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="label"></param>
        /// <param name="actionName"></param>
        /// <param name="controllerName"></param>
        /// <returns></returns>
        public static NavbarLinkActionFactory AddActionLink(this NavbarGroupListFactory factory, string label, [AspMvcAction]string actionName, [AspMvcController]string controllerName)
        {
            // actionName and controllerName are not validated here and may be null.
            return AddActionLink(factory, label).ToAction(actionName, controllerName);
        }

        /// <summary>
        /// Make this link an ActionLink, using the specified action name and controller name
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="factory"></param>
        /// <param name="actionName"></param>
        /// <param name="controllerName"></param>
        /// <returns></returns>
        public static T ToAction<T>(this T factory, [AspMvcAction]string actionName, [AspMvcController]string controllerName) where T : NavbarLinkActionFactory
        {
            factory.ActionName = actionName;
            factory.ControllerName = controllerName;
            return factory;
        }

        /// <summary>
        /// Specifies a controller that is located within the location specified by the AreaName
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="factory"></param>
        /// <param name="areaName"></param>
        /// <returns></returns>
        public static T InArea<T>(this T factory, [AspMvcArea]string areaName) where T : NavbarLinkActionFactory
        {
            // Overwrites the default empty Area route value.
            return factory.WithRouteValue("Area", areaName);
        }
    }
}
