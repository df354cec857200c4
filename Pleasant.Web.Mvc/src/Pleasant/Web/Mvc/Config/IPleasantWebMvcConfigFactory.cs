/*
 * Builds the IPleasantWebMvcConfig; zero or one factory is injectable.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Config
{
    [Injectable(InjectableCardinality.ZeroOrOne)]
    public interface IPleasantWebMvcConfigFactory
    {
	    IPleasantWebMvcConfig Build();
    }
}
