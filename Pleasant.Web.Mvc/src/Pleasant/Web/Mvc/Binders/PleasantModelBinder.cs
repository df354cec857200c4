/*
 * Replaces the default model binder with one that gathers IPleasantModelBinder parts through MEF
 * when constructed, hands each model to the first part accepting its type, and otherwise binds as
 * DefaultModelBinder does.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Binders
{
	public class PleasantModelBinder : DefaultModelBinder
	{
		[ImportMany]
		protected IEnumerable<IPleasantModelBinder> PleasantModelBinders { get; set; }
		public PleasantModelBinder()
		{
			PleasantMvc.ComposeParts(this);
		}
		public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
		{
			// The first accepting binder in enumeration order wins; the ones after it are not
			// asked.
			foreach (IPleasantModelBinder i in PleasantModelBinders)
			{
				if (i.AcceptsType(bindingContext.ModelType))
					return i.BindModel(controllerContext, bindingContext);
			}
			return base.BindModel(controllerContext, bindingContext);
		}
	}

}
