/*
 * Registers both visitor-tracking filters as conditional filter providers, each created with the
 * given domain. The domain scopes the DomainWideId cookie; null or empty leaves the cookie's
 * domain unset.
 */
using Pleasant.DependencyInjection;
using Pleasant.Logging;
using Pleasant.Web.Mvc.Filters;
using MelveTec;

namespace Pleasant.Web.Mvc.VisitorTracker
{
	public static class VisitorTrackerExtensions
	{
		public static void RegisterVisitorTracker(this TypeMappingCollection typeMappings, string domainName = null)
		{
			typeMappings.Register<IConditionalFilterProvider>(x => new VisitorTrackerAuthorizeAttribute(domainName));
			typeMappings.Register<IConditionalFilterProvider>(x => new VisitorTrackerExecutedAttribute(domainName));
		}
	}
}
