/*
 * Chooses and creates the view model for a whole template, keyed by layout type. Unlike the part
 * factory it matches only the exact type, with no walk up the base types, and otherwise falls back
 * to the default template view model. FromModel resolves a stored template's layout type and loads
 * the result from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pleasant.DependencyInjection;
using Pleasant.Templating.Mvc.Models;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Templating.Mvc
{
    public class TemplateViewModelFactory : IViewModelFactory
    {
        private readonly IDictionary<Type, Func<VMTemplate>> _viewModelFactories;
        private readonly Func<VMTemplateDefault> _defaultViewModelFactory;

        public TemplateViewModelFactory(IEnumerable<Func<VMTemplate>> viewModelFactories, Func<VMTemplateDefault> defaultViewModelFactory)
        {
            // Each creator is invoked once here to learn its ForType; two creators with the same
            // ForType make ToDictionary throw.
            _viewModelFactories = viewModelFactories.ToDictionary(f => f().ForType, f => f);
            _defaultViewModelFactory = defaultViewModelFactory;
        }

        public bool CanCreate(Type viewModelType)
        {
            return typeof(VMTemplateBase).IsAssignableFrom(viewModelType);
        }

        public object Create(ModelBindingContext bindingContext, Type viewModelType)
        {
            // Use the LayoutType property to lookup VMTemplate providers.
            var type = viewModelType;

            if (bindingContext != null)
            {
                // Reads the unprefixed "LayoutType" field, so during binding the requested
                // viewModelType is ignored; an absent or unresolvable value yields the default.
                var v = bindingContext.ValueProvider.GetValue("LayoutType");
                type = v != null ? Type.GetType(v.AttemptedValue) : null;
            }

            if (type != null && _viewModelFactories.ContainsKey(type))
                return _viewModelFactories[type].Invoke();

            return _defaultViewModelFactory.Invoke();
        }

        public VMTemplateBase Create<T>()
        {
            return (VMTemplateBase)Create(null, typeof(T));
        }

        public VMTemplateBase FromModel(ITemplate model)
        {
            if (model == null)
                return null;

            var vm = (VMTemplateBase)Create(null, model.LayoutType);
            vm.LoadFromModel(model, false);
            return vm;
        }
    }
}
