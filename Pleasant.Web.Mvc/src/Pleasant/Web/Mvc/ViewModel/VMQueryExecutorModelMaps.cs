using System.Collections.Generic;

namespace Pleasant.Web.Mvc.ViewModel
{
	public partial class VMQueryExecutor<TViewModel, TModel>
	{
		/// <summary>
		/// Reads the property maps of TVM, from an instance built without defaults, and then those
		/// of the view models its properties hold; each type once per thread.
		/// </summary>
		protected static void RegisterModelMap<TVM>() where TVM : VMBaseDynamic, new()
		{
			if (ViewModelPropertyMap == null)
				ViewModelPropertyMap = new Dictionary<System.Type, IEnumerable<ModelMap.PropertyMap>>();
			if (ViewModelPropertyMap.ContainsKey(typeof(TVM)))
				return;

			VMBaseDynamic.DoNotLoadDefaultsInConstructor = true;
			var propertyMaps = ModelMap<TModel>.GetFieldMap(new TVM());
			ViewModelPropertyMap[typeof(TVM)] = propertyMaps;

			foreach (var propertyMap in propertyMaps)
				RegisterChildModelMap<TVM>(propertyMap);
		}
	}
}
