/*
 * Renders template text against sample data of a given data type, or renders a stored template
 * with real data into a RenderedTemplate.
 */
namespace Pleasant.Templating
{
    using System;
    using DependencyInjection;

    [Injectable(InjectableCardinality.None)]
    public interface ITemplateEngine
    {
        string RenderSample(string template, Type templateDataType);
        string RenderSample<T>(string template) where T : class, ITemplateData;
        RenderedTemplate Render(ITemplate template, object data);
    }
}
