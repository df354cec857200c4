// Stand-in for Autofac.Integration.WebApi (Autofac.WebApi2, not served here): Web API's dependency resolver over
// Autofac. Web API begins a scope for each request; it is an Autofac lifetime scope tagged
// MatchingScopeLifetimeTags.RequestLifetimeScopeTag, so that "instance per request" registrations hold for it.
// Filter attributes get their unset properties filled from the container.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dependencies;
using System.Web.Http.Filters;
using Autofac.Core.Lifetime;

namespace Autofac.Integration.WebApi
{
    public class AutofacWebApiDependencyResolver : AutofacWebApiDependencyScope, IDependencyResolver
    {
        private readonly ILifetimeScope _container;

        public AutofacWebApiDependencyResolver(ILifetimeScope container)
            : base(container)
        {
            _container = container;
        }

        public IDependencyScope BeginScope()
        {
            return new AutofacWebApiDependencyScope(_container.BeginLifetimeScope(MatchingScopeLifetimeTags.RequestLifetimeScopeTag));
        }

        /// <summary>The container stays with its owner.</summary>
        public override void Dispose()
        {
        }
    }

    public class AutofacWebApiDependencyScope : IDependencyScope
    {
        private readonly ILifetimeScope _scope;

        public AutofacWebApiDependencyScope(ILifetimeScope scope)
        {
            _scope = scope ?? throw new ArgumentNullException(nameof(scope));
        }

        public object GetService(Type serviceType)
        {
            return _scope.ResolveOptional(serviceType);
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return ((IEnumerable)_scope.Resolve(typeof(IEnumerable<>).MakeGenericType(serviceType))).Cast<object>().ToList();
        }

        public virtual void Dispose()
        {
            _scope.Dispose();
        }
    }

    /// <summary>Web API's filter attributes, with their unset properties filled from the container.</summary>
    public class AutofacWebApiFilterProvider : IFilterProvider
    {
        private readonly ActionDescriptorFilterProvider _attributes = new ActionDescriptorFilterProvider();
        private readonly ILifetimeScope _container;

        public AutofacWebApiFilterProvider(ILifetimeScope container)
        {
            _container = container;
        }

        public IEnumerable<FilterInfo> GetFilters(HttpConfiguration configuration, HttpActionDescriptor actionDescriptor)
        {
            var filters = _attributes.GetFilters(configuration, actionDescriptor).ToList();
            foreach (var filter in filters)
                _container.InjectUnsetProperties(filter.Instance);
            return filters;
        }
    }

    public static class RegistrationExtensions
    {
        /// <summary>Puts AutofacWebApiFilterProvider in the place of Web API's ActionDescriptorFilterProvider.</summary>
        public static void RegisterWebApiFilterProvider(this ContainerBuilder builder, HttpConfiguration configuration)
        {
            configuration.Services.RemoveAll(typeof(IFilterProvider), x => x is ActionDescriptorFilterProvider);
            builder.Register(c => new AutofacWebApiFilterProvider(c.Resolve<ILifetimeScope>())).As<IFilterProvider>().SingleInstance();
        }
    }
}
