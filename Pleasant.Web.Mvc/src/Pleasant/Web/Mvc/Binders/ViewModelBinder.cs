using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Web.Mvc.Binders
{
	/// <summary>
	/// Binds the view models that a registered view model factory creates: the factory makes the
	/// instance (which may be of a derived type, picked from the posted values), and its
	/// properties are bound as that type's.
	/// </summary>
	public class ViewModelBinder : DefaultModelBinder, IPleasantModelBinder
	{
		private readonly IEnumerable<IViewModelFactory> _factories;

		public ViewModelBinder(IEnumerable<IViewModelFactory> factories)
		{
			if (factories == null) throw new ArgumentNullException("factories");
			_factories = factories.ToList();
		}

		public bool AcceptsType(Type type)
		{
			return _factories.Any(f => f.CanCreate(type));
		}

		protected override object CreateModel(ControllerContext controllerContext, ModelBindingContext bindingContext, Type modelType)
		{
			var model = _factories.First(f => f.CanCreate(modelType)).Create(bindingContext, modelType);
			bindingContext.ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(() => model, model.GetType());
			return model;
		}
	}
}
