/*
 * Builds output of type TOutput from a stored template and data for one layout type.
 */
namespace Pleasant.Templating
{
    using DependencyInjection;

    [Injectable(InjectableCardinality.None)]
    public interface ITemplateRenderer<in TLayout, out TOutput>
        where TLayout : class, ITemplateLayout
    {
        TOutput Build(ITemplate template, object data);
    }
}
