/*
 * Binds any type registered with EntityFactory by creating the instance through the factory, after
 * which DefaultModelBinder fills its properties from the request as usual.
 */
using System;
using Pleasant.Extensions;
using System.Web.Mvc;
using SelviTia.Support;

namespace Pleasant.Web.Mvc.Binders
{
	public class EntityBinder : DefaultModelBinder, IPleasantModelBinder
	{
		public bool AcceptsType(Type type)
		{
			return EntityFactory.IsTypeRegistered(type);
		}
		protected override object CreateModel(ControllerContext controllerContext,
			ModelBindingContext bindingContext, Type modelType)
		{
			return EntityFactory.CreateFromType(modelType);
		}
	}
}
