/*
 * Adapts a Web API dependency scope to the Common Service Locator base class, forwarding single
 * and all-instance lookups by type to that scope.
 */
using System;
using System.Collections.Generic;
using System.Web.Http.Dependencies;
using CommonServiceLocator;

namespace Pleasant.Autofac.Mvc
{
    internal class DependencyScopeServiceLocator : ServiceLocatorImplBase
    {
        private readonly IDependencyScope _scope;

        public DependencyScopeServiceLocator(IDependencyScope scope)
        {
            // A null scope is rejected here, at construction, rather than at the first lookup.
            if (scope == null)
            {
                throw new ArgumentNullException("scope");
            }
            _scope = scope;
        }

        /// <summary>
        /// The key argument is ignored, so lookups go by service type alone.
        /// </summary>
        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _scope.GetService(serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _scope.GetServices(serviceType);
        }
    }
}
