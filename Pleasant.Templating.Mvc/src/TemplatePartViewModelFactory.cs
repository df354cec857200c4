/*
 * Chooses and creates the view model for a template part. The constructor indexes the registered
 * part creators by the type each reports in ForType. Create resolves a content type, either the
 * requested one or the one named in posted form data, and walks its base types until a creator
 * matches, falling back to the default part view model. FromModel runs that lookup on a stored
 * content item and fills the result from it.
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
    public class TemplatePartViewModelFactory : IViewModelFactory
    {
        private readonly IDictionary<Type, Func<VMTemplatePart>> _viewModelFactories;
        private readonly Func<VMTemplatePartDefault> _defaultViewModelFactory;

        public TemplatePartViewModelFactory(IEnumerable<Func<VMTemplatePart>> viewModelFactories, Func<VMTemplatePartDefault> defaultViewModelFactory)
        {
            // Calls each creator once just to read ForType; two creators reporting the same
            // ForType make ToDictionary throw.
            _viewModelFactories = viewModelFactories.ToDictionary(f => f().ForType, f => f);
            _defaultViewModelFactory = defaultViewModelFactory;
        }

        public bool CanCreate(Type viewModelType)
        {
            return typeof(VMTemplatePartBase).IsAssignableFrom(viewModelType);
        }

        public object Create(ModelBindingContext bindingContext, Type viewModelType)
        {
            // Use the ContentType property to lookup VMTemplatePart providers.
            // Walk up the type's hierarchy until a registered provider is found.
            var type = viewModelType;

            // During binding the posted value named ModelName + ".ContentType" overrides
            // viewModelType; if it is missing or Type.GetType cannot resolve it, type is null and
            // the default is returned.
            if (bindingContext != null)
            {
                var v = bindingContext.ValueProvider.GetValue(bindingContext.ModelName + ".ContentType");
                type = v != null ? Type.GetType(v.AttemptedValue) : null;
            }

            // For example, a content type with no creator of its own that derives from a
            // registered type gets that base type's view model.
            while (type != null)
            {
                if (_viewModelFactories.ContainsKey(type))
                    return _viewModelFactories[type].Invoke();

                type = type.BaseType;
            }

            return _defaultViewModelFactory.Invoke();
        }

        public VMTemplatePartBase Create<T>()
        {
            return (VMTemplatePartBase)Create(null, typeof(T));
        }

        public VMTemplatePartBase FromModel(ITemplateContent model)
        {
            if (model == null)
                return null;

            var vm = (VMTemplatePartBase)Create(null, model.ContentType);
            vm.LoadFromModel(model, false);

            return vm;
        }
    }
}
