/*
 * Builds an IMelveTecMvcConfig; zero or more factories can be injected.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Config
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IMelveTecMvcConfigFactory
    {
	    IMelveTecMvcConfig Build();
    }
}
