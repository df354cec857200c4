using Pleasant.DependencyInjection;

namespace Prisavo.Web.Mvc.Config
{
    /// <summary>
    /// Several factories may be registered, each building one database config.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IMelveTecMvcConfigFactory
    {
	    IMelveTecMvcConfig Build();
    }
}
