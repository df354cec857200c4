/*
 * Route constraints that serve both ASP.NET MVC routing and Web API routing from one class.
 * DualRouteConstraint implements both constraint interfaces. Each public Match maps its
 * framework's direction onto RouteDir, tags the call with a RouteType, and passes it to an
 * object-typed Match, whose default drops the context and route and calls the abstract Match that
 * subclasses write. KendoTemplateRouteConstraint puts a framework constraint in front: a value
 * passes if that constraint accepts it or, only while URLs are generated, if the value is a kendo
 * template placeholder. KendoGuidRouteConstraint plugs in the GUID constraints of both frameworks.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Routing;
using System.Web.Http.Routing;

namespace Pleasant.Web.Mvc.Routing
{
    /// <summary>
    /// Base class for route constraints that operate differently when generating
    /// urls versus when resolving urls
    /// </summary>
    public abstract class DualRouteConstraint : IRouteConstraint, IHttpRouteConstraint
    {
        /// <summary>
        /// A direction that does not depend on the framework, produced by the MapRouteDir overloads
        /// so subclasses test one enum whichever framework made the call.
        /// </summary>
        public enum RouteDir
        {
            Generation,
            Resolution
        }

        /// <summary>
        /// Records which entry point was used; GetTemplateFromRoute relies on it to know how to
        /// cast the route object.
        /// </summary>
        public enum RouteType
        {
            Mvc,
            WebApi
        }

        /// <summary>
        /// Main matching algorithm
        /// </summary>
        protected abstract bool Match(string parameterName, IDictionary<string, object> values, RouteType routeType, RouteDir routeDirection);

        /// <summary>
        /// Any RouteDirection value outside the two named members reaches the default case and
        /// throws NotImplementedException.
        /// </summary>
        protected RouteDir MapRouteDir(RouteDirection routeDirection)
        {
            switch (routeDirection)
            {
                case RouteDirection.IncomingRequest: return RouteDir.Resolution;
                case RouteDirection.UrlGeneration: return RouteDir.Generation;
                default: throw new NotImplementedException();
            }
        }

        protected RouteDir MapRouteDir(HttpRouteDirection routeDirection)
        {
            switch (routeDirection)
            {
                case HttpRouteDirection.UriResolution: return RouteDir.Resolution;
                case HttpRouteDirection.UriGeneration: return RouteDir.Generation;
                default: throw new NotImplementedException();
            }
        }

        public virtual bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            return Match(httpContext, route, parameterName, values, RouteType.Mvc, MapRouteDir(routeDirection));
        }

        public virtual bool Match(System.Net.Http.HttpRequestMessage request, IHttpRoute route, string parameterName, IDictionary<string, object> values, HttpRouteDirection routeDirection)
        {
            return Match(request, route, parameterName, values, RouteType.WebApi, MapRouteDir(routeDirection));
        }

        /// <summary>
        /// Override this to keep the raw context and route, both typed as object; use
        /// GetTemplateFromRoute to read the route's template from them.
        /// </summary>
        protected virtual bool Match(object context, object route, string parameterName, IDictionary<string, object> values, RouteType routeType, RouteDir routeDirection)
        {
            return Match(parameterName, values, routeType, routeDirection);
        }

        /// <summary>
        /// The route must have the runtime type that matches type, Route for Mvc and IHttpRoute for
        /// WebApi, or the cast throws InvalidCastException.
        /// </summary>
        protected static string GetTemplateFromRoute(object route, RouteType type)
        {
            switch (type)
            {
                case RouteType.Mvc: return ((Route)route).Url;
                case RouteType.WebApi: return ((IHttpRoute)route).RouteTemplate;
                default:
                    throw new NotSupportedException(type + " not supported.");
            }
        }
    }

    /// <summary>
    /// Lets a kendo template placeholder pass the wrapped constraint when urls are generated,
    /// for both mvc and web api routes.
    /// </summary>
    public abstract class KendoTemplateRouteConstraint : DualRouteConstraint
    {
        protected abstract IRouteConstraint BaseMvcRouteConstraint { get; }
        protected abstract IHttpRouteConstraint BaseHttpRouteConstraint { get; }

        /// <summary>
        /// The wrapped constraint is tried first. base.Match runs only when it rejects the value,
        /// and then it can accept only a template value during generation.
        /// </summary>
        public override bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            return BaseMvcRouteConstraint.Match(httpContext, route, parameterName, values, routeDirection) || base.Match(httpContext, route, parameterName, values, routeDirection);
        }

        public override bool Match(System.Net.Http.HttpRequestMessage request, IHttpRoute route, string parameterName, IDictionary<string, object> values, HttpRouteDirection routeDirection)
        {
            return BaseHttpRouteConstraint.Match(request, route, parameterName, values, routeDirection) || base.Match(request, route, parameterName, values, routeDirection);
        }

        /// <summary>
        /// routeType is ignored, so MVC and Web API share the same template check.
        /// </summary>
        protected override bool Match(string parameterName, IDictionary<string, object> values, RouteType routeType, RouteDir routeDirection)
        {
            return MatchKendoTemplate(parameterName, values, routeDirection);
        }

        /// <summary>
        /// Determines whether the value of the parameter is a kendo template while generating urls.
        /// </summary>
        public static bool MatchKendoTemplate(string parameterName, IDictionary<string, object> values, RouteDir routeDirection)
        {
            if (parameterName == null)
                throw new ArgumentNullException("parameterName");
            if (values == null)
                throw new ArgumentNullException("values");

            // Incoming URLs never take the template path, so a literal placeholder in a request
            // path must satisfy the wrapped constraint by itself.
            if (routeDirection != RouteDir.Generation)
            {
                return false;
            }

            object value;
            // A missing key or a null value fails here instead of being converted to an empty
            // string.
            if (!values.TryGetValue(parameterName, out value) || value == null)
            {
                return false;
            }

            var valueString = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

            // The whole string must start with # followed by = or :, and end with #. Example:
            // "#=id#" and "#: data.id #" match, while "#id#" and "id#" do not.
            var match = System.Text.RegularExpressions.Regex.Match(valueString, "^#[=:](?<paramName>.*)#$");

            return match.Success;
        }
    }

    public class KendoGuidRouteConstraint : KendoTemplateRouteConstraint
    {
        protected override IRouteConstraint BaseMvcRouteConstraint
        {
            // A new framework constraint is created on each property read, so nothing is shared
            // between matches.
            get { return new System.Web.Mvc.Routing.Constraints.GuidRouteConstraint(); }
        }

        protected override IHttpRouteConstraint BaseHttpRouteConstraint
        {
            get { return new System.Web.Http.Routing.Constraints.GuidRouteConstraint(); }
        }
    }
}
