using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pleasant.Web.Mvc.ViewModel
{
    public partial class ModelMap<TModel>
    {
        /// <summary>
        /// The maps of a view model: each public property paired with the ModelMap that the view
        /// model's constructor put in the field named after it with "Map". Properties without
        /// such a field, or whose field is still null, are not mapped; of an Id hidden by a typed
        /// Id only the most derived counts.
        /// </summary>
        internal static IEnumerable<PropertyMap> GetFieldMap(VMBaseDynamic viewModel)
        {
            var type = viewModel.GetType();
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .GroupBy(p => p.Name)
                .Select(g => g.OrderByDescending(p => Depth(p.DeclaringType)).First())
                .Select(p => new { Property = p, Field = GetMappingField(type, p.Name) })
                .Where(x => x.Field != null)
                .Select(x => new PropertyMap(x.Property, (ModelMap)x.Field.GetValue(viewModel)))
                .Where(x => x.Map != null)
                .ToList();
        }

        private static int Depth(System.Type type)
        {
            var depth = 0;
            for (; type != null; type = type.BaseType) depth++;
            return depth;
        }
    }
}
