/*
 * A navbar link whose URL is built from an action name, controller name and route values through
 * UrlHelper.Action against the current request. The base class maps that URL back to an action, so
 * the permission attributes on the target action decide whether the link shows.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarLinkAction : NavbarLink
    {
        #region Constructors (2)

        [System.Obsolete("Use the 7 parameter constructor")]
        public NavbarLinkAction(string id, string label, string actionName, string controllerName, RouteValueDictionary routeValues, IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, htmlAttributes)
        {
            // The obsolete constructor passes no description.
            Initialize(actionName, controllerName, routeValues);
        }

        public NavbarLinkAction(string id, string label, string description, string actionName, string controllerName, RouteValueDictionary routeValues, IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, description, htmlAttributes)
        {
            Initialize(actionName, controllerName, routeValues);
        }

        /// <summary>
        /// Nothing is validated; a null controller name makes UrlHelper.Action fall back to the
        /// current request's controller, so the same link can point to different places on
        /// different pages.
        /// </summary>
        private void Initialize(string actionName, string controllerName, RouteValueDictionary routeValues)
        {
            ActionName = actionName;
            ControllerName = controllerName;
            RouteValues = routeValues;
        }

        #endregion Constructors

        #region Properties (3)

        public string ActionName { get; private set; }

        public string ControllerName { get; private set; }

        public RouteValueDictionary RouteValues { get; private set; }

        #endregion Properties

        #region Methods (1)

        // Protected Methods (1) 

        protected override string GenerateUrl(UrlHelper urlHelper)
        {
            // When no route matches, the result is null; the base class then skips permission
            // checks and the view model's Url is null.
            return urlHelper.Action(ActionName, ControllerName, RouteValues);
        }

        #endregion Methods
    }
}
