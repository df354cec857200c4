// Stand-in for Autofac.Integration.Mvc (Autofac.Mvc5, not served here): what an application adds to its container
// for MVC: the request's web objects, views built by the container, and filter attributes whose unset properties
// the container fills.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Core.Lifetime;

namespace Autofac.Integration.Mvc
{
    /// <summary>Registers the current request's HttpContextBase, HttpRequestBase, HttpResponseBase, RequestContext and UrlHelper, one each a request.</summary>
    public class AutofacWebTypesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            var tag = MatchingScopeLifetimeTags.RequestLifetimeScopeTag;
            builder.Register(c => new HttpContextWrapper(HttpContext.Current)).As<HttpContextBase>().InstancePerMatchingLifetimeScope(tag);
            builder.Register(c => c.Resolve<HttpContextBase>().Request).As<HttpRequestBase>().InstancePerMatchingLifetimeScope(tag);
            builder.Register(c => c.Resolve<HttpContextBase>().Response).As<HttpResponseBase>().InstancePerMatchingLifetimeScope(tag);
            builder.Register(c => c.Resolve<HttpRequestBase>().RequestContext).As<RequestContext>().InstancePerMatchingLifetimeScope(tag);
            builder.Register(c => new UrlHelper(c.Resolve<RequestContext>())).AsSelf().InstancePerMatchingLifetimeScope(tag);
        }
    }

    /// <summary>Lets the container build the views (any concrete WebViewPage, ViewPage, ViewMasterPage or ViewUserControl), filling their properties.</summary>
    public class ViewRegistrationSource : IRegistrationSource
    {
        private static readonly Type[] ViewTypes = { typeof(WebViewPage), typeof(ViewPage), typeof(ViewMasterPage), typeof(ViewUserControl) };

        public bool IsAdapterForIndividualComponents => false;

        public IEnumerable<IComponentRegistration> RegistrationsFor(Service service, Func<Service, IEnumerable<IComponentRegistration>> registrationAccessor)
        {
            var type = (service as IServiceWithType)?.ServiceType;
            if (type == null || !type.IsClass || type.IsAbstract || !ViewTypes.Any(x => x.IsAssignableFrom(type)))
                return Enumerable.Empty<IComponentRegistration>();
            return new[] { RegistrationBuilder.ForType(type).PropertiesAutowired().InstancePerDependency().CreateRegistration() };
        }
    }

    /// <summary>MVC's filter attributes, new for each action run, with their unset properties filled from the request's scope.</summary>
    public class AutofacFilterProvider : FilterAttributeFilterProvider
    {
        public AutofacFilterProvider()
            : base(false)
        {
        }

        public override IEnumerable<Filter> GetFilters(ControllerContext controllerContext, ActionDescriptor actionDescriptor)
        {
            var filters = base.GetFilters(controllerContext, actionDescriptor).ToList();
            var resolver = DependencyResolver.Current as AutofacDependencyResolver;
            if (resolver != null)
            {
                foreach (var filter in filters)
                    resolver.RequestLifetimeScope.InjectUnsetProperties(filter.Instance);
            }
            return filters;
        }
    }

    public static class RegistrationExtensions
    {
        /// <summary>Puts AutofacFilterProvider in the place of MVC's FilterAttributeFilterProvider.</summary>
        public static void RegisterFilterProvider(this ContainerBuilder builder)
        {
            foreach (var provider in FilterProviders.Providers.OfType<FilterAttributeFilterProvider>().ToList())
                FilterProviders.Providers.Remove(provider);
            builder.RegisterType<AutofacFilterProvider>().As<IFilterProvider>().SingleInstance();
        }
    }
}
