/*
 * A named layout, injected once per request in scope, that lists the parts template content can
 * fill.
 */
namespace Pleasant.Templating
{
    using System.Collections.Generic;
    using DependencyInjection;

    [Injectable(InjectableCardinality.OnePerRequestInScope)]
    public interface ITemplateLayout
    {
        string Name { get; }
        string Description { get; }
        IEnumerable<ITemplatePart> Parts { get; }
    }
}
