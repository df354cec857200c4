using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Routing;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using System.Web.Routing;
using System.Web.Http;
using Pleasant.Extensions;

namespace System.Web.Mvc.Routing
{
    /// <summary>
    /// Determines a split of precedence between two or more routes. If
    /// no routes are currently registered that match it, it serves as 
    /// a wildcard.
    /// </summary>
    public class OverrideableRouteAttribute : RouteFactoryAttribute
    {
        public OverrideableRouteAttribute(string template) : base (template) { }

        /// <summary>
        /// Applied to the whole route; the parameter name and values are not used by the
        /// constraint.
        /// </summary>
        public override RouteValueDictionary Constraints
        {
            get { return new RouteValueDictionary { { string.Empty, new OverrideableRouteConstraint() } }; }
        }
    }

    class OverrideableRouteConstraint : IRouteConstraint
    {
        /// <summary>
        /// Static, so it is shared by every route in the AppDomain. It holds only routes without an
        /// overrideable constraint.
        /// </summary>
        static readonly IList<Route> RegisteredRoutes = new List<Route>();
        
        public static void RegisterRoute(Route route)
        {
            //don't register constraints that are overrideable, a route constraint can only override another route, not itself.
            if (!route.Constraints.Values.Any(x => x is OverrideableRouteConstraint))
            {
                RegisteredRoutes.AddIfNotContains(route);
            }
        }

        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            //always support url generation
            if (routeDirection == RouteDirection.UrlGeneration)
            {
                return true;
            }

            // Rejects an incoming request when a registered route has the exact same template
            // text. Only routes registered before the request are considered.
            return RegisteredRoutes.All(x => x.Url != route.Url);
        }
    }

    class OverrideableDirectRouteProvider : DefaultDirectRouteProvider
    {
        public override IReadOnlyList<RouteEntry> GetDirectRoutes(ControllerDescriptor controllerDescriptor, IReadOnlyList<ActionDescriptor> actionDescriptors, IInlineConstraintResolver constraintResolver)
        {
            var routes = base.GetDirectRoutes(controllerDescriptor, actionDescriptors, constraintResolver);
            // Each direct route registers itself as it is built. Overrideable routes are skipped
            // by RegisterRoute, so they never block each other.
            routes.ToList().ForEach(x => OverrideableRouteConstraint.RegisterRoute(x.Route));
            return routes;
        }
    }
}
