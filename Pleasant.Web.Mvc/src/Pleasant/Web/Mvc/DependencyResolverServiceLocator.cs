using System;
using System.Collections.Generic;
using System.Web.Mvc;
using CommonServiceLocator;

namespace Pleasant.Web.Mvc
{
	/// <summary>
	/// An MVC dependency resolver seen as a service locator.
	/// </summary>
	internal class DependencyResolverServiceLocator : ServiceLocatorImplBase
	{
		private readonly IDependencyResolver _resolver;

		public DependencyResolverServiceLocator(IDependencyResolver resolver)
		{
			_resolver = resolver;
		}

		protected override object DoGetInstance(Type serviceType, string key)
		{
			// The key is ignored, so a named request resolves like an unnamed one.
			return _resolver.GetService(serviceType);
		}

		protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
		{
			return _resolver.GetServices(serviceType);
		}
	}
}
