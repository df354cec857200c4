/*
 * A navbar link whose URL is generated from a route name and route values through
 * UrlHelper.RouteUrl. It adds nothing else to the base class, which resolves that URL back to an
 * action to check permissions.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarLinkRoute : NavbarLink
    {
        #region Constructors (2)

        [System.Obsolete("Use the 6 parameter constructor")]
        public NavbarLinkRoute(string id, string label, string routeName, RouteValueDictionary routeValues, IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, htmlAttributes)
        {
            Initialize(routeName, routeValues);
        }

        public NavbarLinkRoute(string id, string label, string description, string routeName, RouteValueDictionary routeValues, IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, description, htmlAttributes)
        {
            Initialize(routeName, routeValues);
        }

        /// <summary>
        /// Neither value is validated; with a null route name, RouteUrl tries every route in the
        /// table in order.
        /// </summary>
        private void Initialize(string routeName, RouteValueDictionary routeValues)
        {
            RouteName = routeName;
            RouteValues = routeValues;
        }

        #endregion Constructors

        #region Properties (2)

        public string RouteName { get; private set; }

        public RouteValueDictionary RouteValues { get; private set; }

        #endregion Properties

        #region Methods (1)

        // Protected Methods (1) 

        protected override string GenerateUrl(UrlHelper urlHelper)
        {
            // When the values fit no route, the result is null, which the base class treats as a
            // link with nothing to check.
            return urlHelper.RouteUrl(RouteName, RouteValues);
        }

        #endregion Methods
    }
}
