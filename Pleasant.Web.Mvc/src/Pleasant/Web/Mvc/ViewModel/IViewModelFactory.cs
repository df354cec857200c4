/*
 * Creates view models during model binding for types it reports it can create; zero or more can be
 * injected.
 */
using System;
using System.Web.Mvc;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.ViewModel
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IViewModelFactory
    {
		bool CanCreate(Type viewModelType);

		object Create(ModelBindingContext bindingContext, Type viewModelType);
    }
}
