/*
 * Hook that registers settings on a Web API HttpConfiguration; zero or one is injectable.
 */
using System.Web.Http;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Config
{

	[Injectable(InjectableCardinality.ZeroOrOne)]
	public interface IWebApiConfigProvider
	{
		void Register(HttpConfiguration config);
	}
}
