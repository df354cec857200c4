/*
 * Builds processor-parameter view models by picking a registered factory for the parameters type,
 * or the default when none matches. During model binding the type comes from a posted
 * ParametersType field; otherwise the requested type is used. FromModel creates the view model for
 * an object, stamps its type name and fills it from that object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pleasant.Processing.Mvc.Models;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Extensions;
using Pleasant.Processing.Triggers;

namespace Pleasant.Processing.Mvc
{
	public class ProcessorParametersViewModelFactory : IViewModelFactory
	{
		readonly IDictionary<Type, Func<VMProcessorParameters>> _viewModelFactories;
		readonly Func<VMProcessorParametersDefault> _defaultViewModelFactory;

		public ProcessorParametersViewModelFactory(IEnumerable<Func<VMProcessorParameters>> viewModelFactories,
			Func<VMProcessorParametersDefault> defaultViewModelFactory)
		{
			if (viewModelFactories == null) throw new ArgumentNullException("viewModelFactories");
			if (defaultViewModelFactory == null) throw new ArgumentNullException("defaultViewModelFactory");

			// Each factory is invoked once here only to read ForType. Two factories with the same
			// ForType make ToDictionary throw ArgumentException.
			this._viewModelFactories = viewModelFactories.ToDictionary(f => f().ForType, f => f);
			this._defaultViewModelFactory = defaultViewModelFactory;
		}

		public bool CanCreate(Type viewModelType)
		{
			return typeof(VMProcessorParameters).IsAssignableFrom(viewModelType);
		}

		public object Create(ModelBindingContext bindingContext, Type viewModelType)
		{
			Type paramType = viewModelType;
			if (bindingContext != null)
			{
				// With ModelName "proc" the key is "proc.ParametersType"; an empty ModelName
				// leaves just "ParametersType".
				var paramTypeText = bindingContext.ValueProvider.GetValue(
					string.Join(".", new[] { bindingContext.ModelName, "ParametersType" }.WhereNotNullOrEmpty()));
				// A missing field, or a name Type.GetType cannot resolve, yields null, which goes
				// straight to the default factory.
				paramType = paramTypeText != null ? Type.GetType(paramTypeText.AttemptedValue) : null;
			}

			// search for a factory handling the type or one of its base types
			while (paramType != null)
			{
				if (_viewModelFactories.ContainsKey(paramType))
				{
					return _viewModelFactories[paramType].Invoke();
				}
				// Walking up base types lets a base-class factory serve derived types: for Derived
				// : Base with only Base registered, Base's factory is used.
				paramType = paramType.BaseType;
			}
			// default to the generic parameters model
			return _defaultViewModelFactory.Invoke();
		}

		public VMProcessorParameters Create<T>()
		{
			return (VMProcessorParameters)Create(null, typeof(T));
		}

		public VMProcessorParameters FromModel(object model)
		{
			if (model == null) return null;
			var vm = (VMProcessorParameters)Create(null, model.GetType());
			vm.ParametersType = model.GetType().SimpleAssemblyQualifiedName();
			vm.FromObject(model);
			return vm;
		}
	}
}
