/*
 * Creates dynamic view models by their runtime type from a set of parameterless factory delegates.
 * The constructor calls each factory once to learn the type it produces and keys a dictionary on
 * that type. CanCreate checks that dictionary, and Create runs the stored factory again for a
 * fresh instance.
 */
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.WebPages;
using Pleasant.Extensions;
using Pleasant.Web;

namespace Pleasant.Web.Mvc.ViewModel
{
    public class VMBaseDynamicViewModelFactory : IViewModelFactory
    {
        private readonly IDictionary<Type, Func<VMBaseDynamic>> _viewModelFactories;

        public VMBaseDynamicViewModelFactory(IEnumerable<Func<VMBaseDynamic>> viewModelFactories)
        {
            if(viewModelFactories == null) { throw new ArgumentNullException("viewModelFactories"); }

            // Every factory runs once here only to find its type. Two factories producing the same
            // type make ToDictionary throw ArgumentException, and a factory that returns null
            // throws when GetType is called on it.
            _viewModelFactories = viewModelFactories.ToDictionary(f => f.Invoke().GetType(), f => f);
        }

        public bool CanCreate(Type viewModelType)
        {
            return _viewModelFactories.ContainsKey(viewModelType);
        }

        public bool CanCreate<T>() where T : VMBaseDynamic
        {
            return CanCreate(typeof(T));
        }

        public object Create(ModelBindingContext bindingContext, Type viewModelType)
        {
            // The binding context is not used. An unregistered type throws KeyNotFoundException,
            // so call CanCreate first.
            var factoryMethod = _viewModelFactories[viewModelType];

            return factoryMethod.Invoke();
        }

        public T Create<T>() where T : VMBaseDynamic
        {
            // Passes null for the binding context, which Create never reads.
            return (T)Create(null, typeof(T));
        }
    }
}
