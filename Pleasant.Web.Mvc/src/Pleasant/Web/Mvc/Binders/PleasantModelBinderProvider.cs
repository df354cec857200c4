using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Binders
{
	/// <summary>
	/// Gives MVC the first registered binder that accepts the model type; other types keep MVC's
	/// own binding.
	/// </summary>
	public class PleasantModelBinderProvider : IModelBinderProvider
	{
		private readonly IEnumerable<IPleasantModelBinder> _binders;

		public PleasantModelBinderProvider(IEnumerable<IPleasantModelBinder> binders)
		{
			if (binders == null) throw new ArgumentNullException("binders");
			_binders = binders.ToList();
		}

		public IModelBinder GetBinder(Type modelType)
		{
			return _binders.FirstOrDefault(b => b.AcceptsType(modelType));
		}
	}
}
