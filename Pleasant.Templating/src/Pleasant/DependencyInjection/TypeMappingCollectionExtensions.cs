/*
 * Registers a template layout and its renderer in one call.
 */
namespace Pleasant.DependencyInjection
{
    using System.Linq;
    using Templating;

    public static class TypeMappingCollectionExtensions
    {
        public static void RegisterLayoutAndRenderer<TLayout, TRenderer, TOutput>(this TypeMappingCollection typeMappings)
            where  TLayout : class, ITemplateLayout
            where TRenderer : class, ITemplateRenderer<TLayout, TOutput>
        {
            // The layout mapping is added only when no entry already maps ITemplateLayout to
            // TLayout, so several renderers for one layout register it once. The renderer mapping
            // is added on every call.
            if (!typeMappings.Any(x => x.AbstractType == typeof(ITemplateLayout) && x.ConcreteType == typeof(TLayout)))
                typeMappings.Register<ITemplateLayout, TLayout>();
            typeMappings.Register<ITemplateRenderer<TLayout, TOutput>, TRenderer>();
        }
    }
}
