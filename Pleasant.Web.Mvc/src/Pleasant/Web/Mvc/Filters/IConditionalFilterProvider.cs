/*
 * Builds an object from a request's controller context and action descriptor; zero or more
 * providers can be injected.
 */
using System.Web.Mvc;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Filters
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IConditionalFilterProvider
    {
        object Build(ControllerContext controllerContext, ActionDescriptor actionDescriptor);
    }
}
