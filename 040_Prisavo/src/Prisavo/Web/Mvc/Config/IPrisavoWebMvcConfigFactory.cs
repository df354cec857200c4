using Pleasant.DependencyInjection;

namespace Prisavo.Web.Mvc.Config
{
    /// <summary>
    /// At most one web config factory may be registered.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrOne)]
    public interface IPrisavoWebMvcConfigFactory
    {
	    IPrisavoWebMvcConfig Build();
    }
}
