// Stand-in for Autofac.Integration.Mvc (Autofac.Mvc5, not served here): MVC's dependency resolver over Autofac.
// During a request, services come from that request's lifetime scope, tagged
// MatchingScopeLifetimeTags.RequestLifetimeScopeTag, so that "instance per request" registrations hold for it;
// outside a request they come from the scope the resolver was given. The scope is kept in HttpContext.Items under
// that tag: one that the OWIN middleware began for the request is used as it is, else the resolver begins one and
// RequestLifetimeHttpModule ends it with the request.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Autofac.Core.Lifetime;

[assembly: PreApplicationStartMethod(typeof(Autofac.Integration.Mvc.RequestLifetimeHttpModule), "Register")]

namespace Autofac.Integration.Mvc
{
    public class AutofacDependencyResolver : IDependencyResolver
    {
        private static readonly object OwnScopeKey = new object();
        private readonly ILifetimeScope _container;

        public AutofacDependencyResolver(ILifetimeScope container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        /// <summary>The current request's scope, or outside a request the scope given.</summary>
        public ILifetimeScope RequestLifetimeScope
        {
            get
            {
                var http = HttpContext.Current;
                if (http == null)
                    return _container;
                var scope = http.Items[MatchingScopeLifetimeTags.RequestLifetimeScopeTag] as ILifetimeScope;
                if (scope == null)
                {
                    scope = _container.BeginLifetimeScope(MatchingScopeLifetimeTags.RequestLifetimeScopeTag);
                    http.Items[MatchingScopeLifetimeTags.RequestLifetimeScopeTag] = scope;
                    http.Items[OwnScopeKey] = scope;
                }
                return scope;
            }
        }

        public object GetService(Type serviceType)
        {
            return RequestLifetimeScope.ResolveOptional(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return ((IEnumerable)RequestLifetimeScope.Resolve(typeof(IEnumerable<>).MakeGenericType(serviceType))).Cast<object>().ToList();
        }

        /// <summary>Ends the scope that a resolver began for the request, if any.</summary>
        internal static void EndRequest(HttpContext http)
        {
            (http.Items[OwnScopeKey] as IDisposable)?.Dispose();
            http.Items.Remove(OwnScopeKey);
        }
    }

    /// <summary>Ends the request's lifetime scope with the request; System.Web registers it before the application starts.</summary>
    public class RequestLifetimeHttpModule : IHttpModule
    {
        public static void Register()
        {
            HttpApplication.RegisterModule(typeof(RequestLifetimeHttpModule));
        }

        public void Init(HttpApplication application)
        {
            application.EndRequest += (sender, e) => AutofacDependencyResolver.EndRequest(application.Context);
        }

        public void Dispose()
        {
        }
    }
}
