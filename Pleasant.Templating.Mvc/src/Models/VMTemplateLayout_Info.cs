/*
 * Read-only name, description and type-name rows for template layouts. One list form sorts all
 * layouts by name; the other keeps only layouts that have a renderer registered for a given output
 * type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CommonServiceLocator;
using Pleasant.Extensions;

namespace Pleasant.Templating.Mvc.Models
{
    [ReadOnly(true)]
    public class VMTemplateLayout_Info
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public static VMTemplateLayout_Info FromLayout(ITemplateLayout layout)
        {
            return new VMTemplateLayout_Info()
            {
				Name = layout.Name,
				Description = layout.Description,
				Type = layout.GetType().SimpleAssemblyQualifiedName(),
            };
        }

        public static IEnumerable<VMTemplateLayout_Info> FromLayouts(IEnumerable<ITemplateLayout> layouts)
        {
            if (layouts != null)
                return layouts.OrderBy(l=>l.Name).Select(FromLayout);
            return Enumerable.Empty<VMTemplateLayout_Info>();
        }
        /// <summary>
        /// Filtering is deferred, so a null outputType throws only when the result is enumerated
        /// and at least one layout is present.
        /// </summary>
        public static IEnumerable<VMTemplateLayout_Info> FromLayouts(IEnumerable<ITemplateLayout> layouts, System.Type outputType)
        {
            if (layouts != null)
            {
				return layouts.Where(l => HasRendererFor(l, outputType)).Select(FromLayout);
            }
            return Enumerable.Empty<VMTemplateLayout_Info>();
        }

        private static bool HasRendererFor(ITemplateLayout layout, System.Type outputType)
        {
            if (outputType == null) throw new System.ArgumentNullException("outputType");

			var layoutType = layout.GetType();
			// For layout type L and output string, this builds ITemplateRenderer<L, string>, then
			// asks the service locator for every Lazy of it; any instance counts as a renderer.
			var rendererType = typeof(ITemplateRenderer<,>).MakeGenericType(layoutType, outputType);
			var lazyType = typeof(System.Lazy<>).MakeGenericType(rendererType);

			return ServiceLocator.Current.GetAllInstances(lazyType).Any();
        }
    }
}
