/*
 * An MVC model binder that reports which model types it accepts; zero or more can be injected.
 */
using System;
using System.Web.Mvc;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Binders
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IPleasantModelBinder : IModelBinder
    {
        bool AcceptsType(Type type);
    }
}
