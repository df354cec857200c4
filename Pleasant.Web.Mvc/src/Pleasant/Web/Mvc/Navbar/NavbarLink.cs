/*
 * Base for navbar links that decides visibility by turning its own URL back into an MVC action and
 * checking the permission attributes on that action and its controller. Subclasses supply only
 * GenerateUrl. CanRender makes the URL absolute, matches it against the route table through a fake
 * GET request, creates the controller via the current controller factory and asks its action
 * invoker for the action descriptor. Any link that maps to no action is treated as unrestricted
 * and caches that answer. A link whose lookup throws is logged and has a red style added to its
 * HTML attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Pleasant.Extensions;
using Pleasant.Logging;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.Navbar.ViewModels;
using Pleasant.Reflection;

namespace Pleasant.Web.Mvc.Navbar
{
    public abstract class NavbarLink : NavbarNode
    {
        #region Fields (2)

        /// <summary>
        /// Shared by all links; used only when resolving an action descriptor throws.
        /// </summary>
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Caches the CanRender result for the life of this instance only when no permission check
        /// applies, since that answer is the same for every user.
        /// </summary>
        private bool? _cachedCanRender;
        #endregion Fields

        #region Constructors (3)

        [Obsolete("Use the 4 parameter constructor")]
        protected NavbarLink(string id, string label, IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label)
        {
            Initialize(htmlAttributes);
        }

        protected NavbarLink(string id, string label, string description, IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, description)
        {
            Initialize(htmlAttributes);
        }

        private void Initialize(IEnumerable<KeyValuePair<string, string>> htmlAttributes)
        {
            // ToDictionary throws ArgumentException on duplicate keys; null input gives an empty
            // mutable dictionary, so the style entry added on failure always has somewhere to go.
            HtmlAttributesDictionary = htmlAttributes != null
                ? htmlAttributes.ToDictionary(x => x.Key, x => x.Value)
                : new Dictionary<string, string>();
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Mutable on purpose: GetPermissionAttributes may write a style entry here, and that
        /// change stays with this instance for every later request.
        /// </summary>
        protected IDictionary<string, string> HtmlAttributesDictionary { get; private set; }

        public IEnumerable<KeyValuePair<string, string>> HtmlAttributes { get { return HtmlAttributesDictionary; } }

        #endregion Properties

        #region Methods (7)

        // Public Methods (2) 

        public override VMNavbarNode ToViewModel(HttpContext httpContext)
        {
            // UrlHelper is built on the live request, so route-based URLs are resolved against the
            // page currently being served.
            var urlHelper = new UrlHelper(httpContext.Request.RequestContext);

            return new VMNavbarLink
            {
                Id = Id,
                Label = Label,
                Description = Description,
                Url = GenerateUrl(urlHelper),
                HtmlAttributes = HtmlAttributesDictionary
            };
        }

        public override bool CanRender(HttpContext httpContext)
        {
            if (_cachedCanRender.HasValue)
            {
                return _cachedCanRender.Value;
            }

            return CanRenderInternal(httpContext);
        }

        // Protected Methods (1) 

        protected abstract string GenerateUrl(UrlHelper urlHelper);

        // Protected and Private Methods (4) 

        private bool CanRenderInternal(HttpContext httpContext)
        {
            // Null means no check applies: empty or fragment URLs, unmatched routes, missing
            // controllers or actions, and lookups that threw.
            var permissionAttributes = GetPermissionAttributes(httpContext);

            if (permissionAttributes == null)
            {
                // Once cached, resolution never runs again for this instance, so a link that
                // failed once stays visible and red without retrying.
                _cachedCanRender = true;
                return true;
            }

            // All over an empty list is true: an action with no permission attributes renders, but
            // that answer is not cached, so the lookup repeats on every call.
            return permissionAttributes.All(x => PermissionBaseAttribute.IsAuthorized(x, httpContext));
        }

        protected string GenerateAbsoluteUrl(HttpRequest request)
        {
            var urlHelper = new UrlHelper(request.RequestContext);
            var relativeUrl = GenerateUrl(urlHelper);

            // Empty URLs and fragment links such as "#" or "#menu" cannot map to an action.
            if (string.IsNullOrEmpty(relativeUrl) || relativeUrl.StartsWith("#"))
            {
                return null;
            }

            if (relativeUrl.Contains("://"))
            {
                return relativeUrl;
            }

            return request.Url.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped) + VirtualPathUtility.ToAbsolute(relativeUrl);
        }

        protected IEnumerable<PermissionBaseAttribute> GetPermissionAttributes(HttpContext httpContext)
        {
            string absoluteUrl = GenerateAbsoluteUrl(httpContext.Request);

            if (absoluteUrl == null)
            {
                return null;
            }

            ActionDescriptor actionDescriptor;

            try
            {
                // Controller creation and action lookup can throw, for instance a controller
                // factory raising HttpException 404 for an unknown controller; the catch below
                // turns any such error into "no check".
                actionDescriptor = GetActionDescriptor(httpContext, absoluteUrl);

                if (actionDescriptor == null)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // A link to a controller that the site lacks (the factory's 404) is no fault of the page that shows
                // the menu, which every page does: a warning, where other failures are errors.
                var httpException = ex as HttpException;
                if (httpException != null && httpException.GetHttpCode() == 404)
                    Log.Warn("Unable to resolve ActionDescriptor from link.", ex);
                else
                    Log.Error("Unable to resolve ActionDescriptor from link.", ex);

                // The key is looked up case-insensitively, so an existing "Style" entry is reused
                // rather than duplicated. Example: "font-weight: bold" becomes "color: red
                // !important; font-weight: bold".
                var styleKey = HtmlAttributesDictionary.Keys.FirstOrDefault(x => x.ToLowerInvariant() == "style") ?? "style";
                var styleValue = HtmlAttributesDictionary.GetOrDefault(styleKey) ?? string.Empty;
                HtmlAttributesDictionary[styleKey] = "color: red !important; " + styleValue;

                return null;
            }

            var doCheckPermissions = actionDescriptor.GetCustomAttributes(typeof(PermissionBaseAttribute), true)
                .Concat(actionDescriptor.ControllerDescriptor.GetCustomAttributes(typeof(PermissionBaseAttribute), true))
                .Cast<PermissionBaseAttribute>();

            // Materialised so the descriptors are queried once, not on each enumeration by All.
            return doCheckPermissions.ToList();
        }

        /// <summary>
        /// Maps an absolute URL to the action MVC would select for a GET, without running it, and
        /// returns null at the first step that finds nothing.
        /// </summary>
        private static ActionDescriptor GetActionDescriptor(HttpContext httpContext, string url)
        {
            // Only the request is replaced, so routing matches the link's path instead of the
            // current page while the rest comes from the real context.
            var mockHttpContext = new MockHttpContextWrapper(httpContext, url);
            var routeData = RouteTable.Routes.GetRouteData(mockHttpContext);

            if (routeData == null)
            {
                return null;
            }

            // An attribute route's controller and action are the values of its first match.
            var values = routeData.Values;
            var directMatches = values["MS_DirectRouteMatches"] as IEnumerable<RouteData>;
            if (directMatches != null)
            {
                // First throws if the sequence is empty; that exception reaches the caller's
                // catch.
                values = directMatches.First().Values;
            }

            // Routes whose values carry no controller cannot be checked.
            if (!values.ContainsKey("controller"))
            {
                return null;
            }

            var controllerName = (string)values["controller"];
            if (string.IsNullOrEmpty(controllerName))
            {
                return null;
            }

            // Stays empty when the matched route supplies no action value.
            var actionName = string.Empty;

            if (values.ContainsKey("action"))
            {
                actionName = (string)values["action"];
            }

            var controllerFactory = ControllerBuilder.Current.GetControllerFactory();
            var requestContext = new RequestContext(mockHttpContext, routeData);
            // Only Controller exposes ActionInvoker, so factories that return another IController
            // implementation give null here.
            var controller = controllerFactory.CreateController(requestContext, controllerName) as Controller;

            if (controller == null)
            {
                return null;
            }

            var controllerContext = new ControllerContext(mockHttpContext, routeData, controller);
            var controllerDescriptor = new ReflectedControllerDescriptor(controller.GetType());
            var invoker = controller.ActionInvoker;

            // FindAction is protected on MVC's ControllerActionInvoker, so it is called by name;
            // it applies the action's selectors, such as HTTP verb attributes, against the fake
            // GET request and returns null when nothing matches.
            var actionDescriptor = invoker.InvokeMethod<ActionDescriptor>("FindAction", controllerContext,
                controllerDescriptor, actionName);

            return actionDescriptor;
        }

        #endregion Methods

        #region Nested Classes (2)

        /// <summary>
        /// Wraps the real context but substitutes a request describing the link.
        /// </summary>
        private class MockHttpContextWrapper : HttpContextWrapper
        {
            #region Fields (1)

            private readonly HttpRequestBase _request;

            #endregion Fields

            #region Constructors (1)

            public MockHttpContextWrapper(HttpContext httpContext, string url)
                : base(httpContext)
            {
                _request = new MockHttpRequestWrapper(url);
            }

            #endregion Constructors

            #region Properties (1)

            public override HttpRequestBase Request
            {
                get { return _request; }
            }

            #endregion Properties
        }

        /// <summary>
        /// Request for the link, built on an HttpRequest with empty file name and query string; the
        /// overrides below supply the values routing reads.
        /// </summary>
        private class MockHttpRequestWrapper : HttpRequestWrapper
        {
            #region Constructors (1)

            private readonly string _appRelativePath;

            public MockHttpRequestWrapper(string url)
                : base(new HttpRequest("", url, ""))
            {
                _appRelativePath = VirtualPathUtility.ToAppRelative(new Uri(url).AbsolutePath);
            }

            #endregion Constructors

            #region Properties (3)

            /// <summary>
            /// The link's path, which routing reads (Mono's HttpRequest without a worker request answers "/" for
            /// every URL).
            /// </summary>
            public override string AppRelativeCurrentExecutionFilePath
            {
                get { return _appRelativePath; }
            }

            public override string PathInfo
            {
                // Empty, so the whole path is matched against route URLs.
                get { return string.Empty; }
            }

            public override string HttpMethod
            {
                // GET, so HTTP-method route constraints and verb selectors treat the link as an
                // ordinary navigation.
                get { return "GET"; }
            }

            #endregion Properties
        }

        #endregion Nested Classes
    }
}
