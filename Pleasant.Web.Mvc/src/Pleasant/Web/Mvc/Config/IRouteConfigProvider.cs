/*
 * Hook that adds routes to an ASP.NET RouteCollection; zero or one is injectable.
 */
using System.Web.Routing;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Config
{
	[Injectable(InjectableCardinality.ZeroOrOne)]
    public interface IRouteConfigProvider
    {
		void RegisterRoutes(RouteCollection routes);
    }  
}
