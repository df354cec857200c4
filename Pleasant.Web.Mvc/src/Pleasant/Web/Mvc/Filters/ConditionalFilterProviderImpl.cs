using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Filters
{
	/// <summary>
	/// Gives MVC the filters of the registered conditional filter providers.
	/// </summary>
	public class ConditionalFilterProviderImpl : ConditionalFilterProvider
	{
		public ConditionalFilterProviderImpl(IEnumerable<IConditionalFilterProvider> providers)
			: base(providers.Select(p => (Func<ControllerContext, ActionDescriptor, object>)p.Build).ToList())
		{
		}
	}
}
