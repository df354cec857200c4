// Stand-in for Autofac.Integration.Owin (Autofac.Owin, Autofac.Mvc5.Owin; not served here). UseAutofacMiddleware
// begins an Autofac lifetime scope for each request, tagged MatchingScopeLifetimeTags.RequestLifetimeScopeTag and
// holding the request's IOwinContext, and
// runs in it the OWIN middleware registered in the container (in the order registered, each built from the
// request's scope with the next middleware), then the rest of the pipeline; the scope ends with the request.
// UseAutofacMvc hands that scope to MVC: the Autofac.Integration.Mvc resolver takes the scope it finds in
// HttpContext.Items under the same tag.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Autofac;
using Autofac.Core;
using Autofac.Core.Lifetime;
using Autofac.Integration.Owin;
using Microsoft.Owin;

namespace Autofac.Integration.Owin
{
    public static class OwinContextExtensions
    {
        internal const string ScopeKey = "autofac:OwinLifetimeScope";

        /// <summary>The request's lifetime scope, begun by the Autofac middleware.</summary>
        public static ILifetimeScope GetAutofacLifetimeScope(this IOwinContext context)
        {
            return context.Get<ILifetimeScope>(ScopeKey);
        }
    }

    internal class AutofacMiddleware : OwinMiddleware
    {
        private readonly ILifetimeScope _container;
        private readonly List<Type> _middleware;

        public AutofacMiddleware(OwinMiddleware next, ILifetimeScope container)
            : base(next)
        {
            _container = container;
            _middleware = container.ComponentRegistry.Registrations.SelectMany(x => x.Services).OfType<IServiceWithType>()
                .Select(x => x.ServiceType).Where(x => typeof(OwinMiddleware).IsAssignableFrom(x)).Distinct().ToList();
        }

        public override async Task Invoke(IOwinContext context)
        {
            using (var scope = _container.BeginLifetimeScope(MatchingScopeLifetimeTags.RequestLifetimeScopeTag, b => b.RegisterInstance(context).As<IOwinContext>()))
            {
                context.Set(OwinContextExtensions.ScopeKey, scope);
                var next = Next;
                for (var i = _middleware.Count - 1; i >= 0; i--)
                    next = (OwinMiddleware)scope.Resolve(_middleware[i], new TypedParameter(typeof(OwinMiddleware), next));
                await next.Invoke(context);
            }
        }
    }

    internal class AutofacMvcMiddleware : OwinMiddleware
    {
        public AutofacMvcMiddleware(OwinMiddleware next)
            : base(next)
        {
        }

        public override Task Invoke(IOwinContext context)
        {
            HttpContext.Current.Items[MatchingScopeLifetimeTags.RequestLifetimeScopeTag] = context.GetAutofacLifetimeScope();
            return Next.Invoke(context);
        }
    }
}

namespace Owin
{
    public static class AutofacAppBuilderExtensions
    {
        /// <summary>Runs each request in a lifetime scope of <paramref name="container"/>, with the OWIN middleware registered in it.</summary>
        public static IAppBuilder UseAutofacMiddleware(this IAppBuilder app, ILifetimeScope container)
        {
            return app.Use(typeof(AutofacMiddleware), container ?? throw new ArgumentNullException(nameof(container)));
        }

        /// <summary>Lets MVC resolve from the request's scope; comes after UseAutofacMiddleware.</summary>
        public static IAppBuilder UseAutofacMvc(this IAppBuilder app)
        {
            return app.Use(typeof(AutofacMvcMiddleware));
        }
    }
}
