/*
 * Builds processor view models by choosing the factory registered for the exact processor type, or
 * the default processor model otherwise. During binding the type is read from a posted
 * ProcessorType field. FromModel uses the instance's ActualProcessorType and then loads the new
 * view model from the instance.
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
	public class ProcessorViewModelFactory : IViewModelFactory
	{
		readonly IDictionary<Type, Func<VMProcessor>> _viewModelFactories;
		readonly Func<VMProcessorDefault> _defaultViewModelFactory;

		public ProcessorViewModelFactory(IEnumerable<Func<VMProcessor>> viewModelFactories,
			Func<VMProcessorDefault> defaultViewModelFactory)
		{
			if (viewModelFactories == null) throw new ArgumentNullException("viewModelFactories");
			if (defaultViewModelFactory == null) throw new ArgumentNullException("defaultViewModelFactory");

			// Factories are keyed by the ForType of an instance each one creates here. Duplicate
			// ForType values throw at construction.
			this._viewModelFactories = viewModelFactories.ToDictionary(f => f().ForType, f => f);
			this._defaultViewModelFactory = defaultViewModelFactory;
		}

		public bool CanCreate(Type viewModelType)
		{
			return typeof(VMProcessorBase).IsAssignableFrom(viewModelType);
		}

		public object Create(ModelBindingContext bindingContext, Type viewModelType)
		{
			Type triggerType = viewModelType;
			if (bindingContext != null)
			{
				// The key is the model name plus ".ProcessorType", or just "ProcessorType" when
				// the model name is empty.
				var triggerTypeText = bindingContext.ValueProvider.GetValue(
					string.Join(".", new[] { bindingContext.ModelName, "ProcessorType" }.WhereNotNullOrEmpty()));
				triggerType = triggerTypeText != null ? Type.GetType(triggerTypeText.AttemptedValue) : null;
			}

			// search for a factory to handle the specified exact target type
			if (triggerType != null && _viewModelFactories.ContainsKey(triggerType))
			{
				return _viewModelFactories[triggerType].Invoke();
			}

			// default to the generic processor model
			return _defaultViewModelFactory.Invoke();
		}

		public VMProcessorBase Create<T>() where T : VMProcessorBase
		{
			return (VMProcessorBase)Create(null, typeof(T));
		}

		public VMProcessorBase FromModel(IProcessorInstance model)
		{
			if (model == null) return null;
			var vm = (VMProcessorBase)Create(null, model.ActualProcessorType);
			vm.LoadFromModel(model, false);
			return vm;
		}
	}
}
