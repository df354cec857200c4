/*
 * Supplies global filters chosen per action: each condition is called with the controller context
 * and action, and every non-null object returned becomes a global-scope filter with no explicit
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Filters
{
	public class ConditionalFilterProvider : IFilterProvider
	{
		private readonly IEnumerable<Func<ControllerContext, ActionDescriptor, object>> _conditions;

		public ConditionalFilterProvider(IEnumerable<Func<ControllerContext, ActionDescriptor, object>> conditions)
		{
			_conditions = conditions;
		}

		public IEnumerable<Filter> GetFilters(ControllerContext controllerContext, ActionDescriptor actionDescriptor)
		{
			return
				 _conditions
					 .Select(c => c.Invoke(controllerContext, actionDescriptor))
					 .Where(c => c != null)
					 .Select(c => new Filter(c, FilterScope.Global, null));
		}
	}
}
