// Stand-in for Autofac.Extras.CommonServiceLocator, which no registry serves: the service locator
// that Pleasant.Autofac calls, resolving through the real Autofac.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;

namespace Autofac.Extras.CommonServiceLocator
{
    public class AutofacServiceLocator : ServiceLocatorImplBase
    {
        private readonly IComponentContext _context;

        public AutofacServiceLocator(IComponentContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        protected override object DoGetInstance(Type serviceType, string key) =>
            key == null ? _context.Resolve(serviceType) : _context.ResolveNamed(key, serviceType);

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) =>
            ((IEnumerable)_context.Resolve(typeof(IEnumerable<>).MakeGenericType(serviceType))).Cast<object>();
    }
}
