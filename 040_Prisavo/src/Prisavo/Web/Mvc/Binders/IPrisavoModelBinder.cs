using System;
using System.Web.Mvc;
using Pleasant.DependencyInjection;

namespace Prisavo.Web.Mvc.Binders
{
    /// <summary>
    /// Several binders may be registered, and AcceptsType picks which binder handles a model type.
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IPrisavoModelBinder : IModelBinder
    {
        bool AcceptsType(Type type);
    }
}
