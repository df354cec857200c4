/*
 * Lets a Web API attribute route act as a fallback that gives way to any other direct route with
 * the same template. OverrideableDirectRouteProvider records each route it builds in a static list
 * shared by every constraint instance, skipping routes that carry an OverrideableRouteConstraint
 * themselves. The attribute attaches that constraint, which rejects an incoming request when a
 * recorded route has an identical template, so recording has to happen before requests are
 * matched.
 */
namespace System.Web.Http.Routing
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Http.Controllers;
    using System.Web.Mvc.Routing;

    using Pleasant.Extensions;

    /// <summary>
    /// Determines a split of precedence between two or more routes. If
    /// no routes are currently registered that match it, it serves as 
    /// a wildcard.
    /// </summary>
    public class OverrideableRouteAttribute : RouteFactoryAttribute
    {
        #region Constructors and Destructors

        public OverrideableRouteAttribute(string template) : base(template)
        {
        }

        #endregion

        #region Public Properties

        public override IDictionary<string, object> Constraints
        {
            // Each read produces the empty-string key with a new constraint instance, and all
            // instances check the same static RegisteredRoutes.
            get { return new Dictionary<string, object> { { string.Empty, new OverrideableRouteConstraint() } }; }
        }

        #endregion
    }

    internal class OverrideableRouteConstraint : IHttpRouteConstraint
    {
        #region Static Fields

        /// <summary>
        /// Shared across the whole process and only ever added to, so routes build up over every
        /// call to GetDirectRoutes.
        /// </summary>
        private static readonly IList<IHttpRoute> RegisteredRoutes = new List<IHttpRoute>();

        #endregion

        #region Public Methods and Operators

        public static void RegisterRoute(IHttpRoute route)
        {
            // don't register constraints that are overrideable, a route constraint can only override another route, not itself.
            if (!route.Constraints.Values.Any(x => x is OverrideableRouteConstraint))
            {
                RegisteredRoutes.AddIfNotContains(route);
            }
        }

        public bool Match(
            HttpRequestMessage request, IHttpRoute route, string parameterName, IDictionary<string, object> values, HttpRouteDirection routeDirection)
        {
            // Generation always succeeds, so links can still be built for the fallback route even
            // when another route overrides it.
            if (routeDirection == HttpRouteDirection.UriGeneration)
            {
                return true;
            }

            // Templates are compared by exact string equality. With nothing registered, All
            // returns true and the fallback matches.
            return RegisteredRoutes.All(x => x.RouteTemplate != route.RouteTemplate);
        }

        #endregion
    }

    internal class OverrideableDirectRouteProvider : DefaultDirectRouteProvider
    {
        #region Public Methods and Operators

        public override IReadOnlyList<RouteEntry> GetDirectRoutes(
            HttpControllerDescriptor controllerDescriptor, IReadOnlyList<HttpActionDescriptor> actionDescriptors, IInlineConstraintResolver constraintResolver)
        {
            var routes = base.GetDirectRoutes(controllerDescriptor, actionDescriptors, constraintResolver);
            // Registration is a side effect; the routes from the base provider are returned
            // unchanged.
            routes.ToList().ForEach(x => OverrideableRouteConstraint.RegisterRoute(x.Route));
            return routes;
        }

        #endregion
    }
}
