/*
 * Contract for module lifecycle hooks, each with its own list of dependency types; it is marked
 * injectable with zero-or-more cardinality.
 */
using System;
using System.Collections.Generic;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Activation
{
	[Injectable(InjectableCardinality.ZeroOrMore)]
	public interface IMvcModuleActivator
	{
		IEnumerable<Type> Dependencies { get; }

		void PreApplicationStart();
		void PostApplicationStart();
		void ApplicationShutdown();
	}
}
