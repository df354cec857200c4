/*
 * A template data source, injected once per request in scope, that gives its accepted and output
 * types, sample data and default content for each part.
 */
namespace Pleasant.Templating
{
    using System;
    using DependencyInjection;

    [Injectable(InjectableCardinality.OnePerRequestInScope)]
    public interface ITemplateData
    {
        string Name { get; }
        string Description { get; }
        Type Accepts { get; }
        Type ConvertsTo { get; }
        string DefaultContent(ITemplatePart contentPart);
        object SampleData { get; }
    }
}
