/*
 * Renders DotLiquid templates against view models built by TemplateViewModelFactory. Each render
 * builds RenderParameters that expose the view model as "data" through a DropProxy, after
 * registering its type and nested member types as DotLiquid safe types. Render produces one output
 * per template part: parts marked IsRendered are parsed, and the others pass through verbatim.
 */
using System;
using System.Linq;

namespace Pleasant.Templating
{
    public class DotLiquidTemplateEngine : ITemplateEngine
    {
        public DotLiquidTemplateEngine()
        {
            // This is a static DotLiquid setting, so constructing any engine changes name matching
            // for every DotLiquid template in the process.
            DotLiquid.Template.NamingConvention = new PleasantTemplatingNamingConvention();
        }

        public string RenderSample(string template, Type templateDataType)
        {
            // Activator.CreateInstance needs a parameterless constructor, and the cast throws if
            // the type does not implement ITemplateData. The instance supplies its own SampleData.
            var templateData = (ITemplateData)Activator.CreateInstance(templateDataType);
            if (templateData == null)
            {
                throw new TemplatingException("Unable to locate a registered template data of type " +
                    templateDataType);
            }
            var viewModel = TemplateViewModelFactory.Build(templateData, templateData.SampleData);
            var renderParams = BuildRenderParameters(viewModel);
            var output = DotLiquid.Template.Parse(template).Render(renderParams);
            return output;
        }

        public string RenderSample<T>(string template) where T : class, ITemplateData
        {
            return RenderSample(template, typeof(T));
        }

        public RenderedTemplate Render(ITemplate template, object data)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            var viewModel = TemplateViewModelFactory.Build(template.TemplateData, data);
            var renderParams = BuildRenderParameters(viewModel);
            // ToDictionary throws if two parts share the same TemplatePart key.
            var rendered = new RenderedTemplate(template.Parts
                .ToDictionary(p => p.TemplatePart, p => p.TemplatePart.IsRendered ?
                    DotLiquid.Template.Parse(p.Content).Render(renderParams) :
                    p.Content));
            return rendered;
        }

        /// <summary>
        /// A null view model, as when the template data has no ConvertsTo, yields parameters with
        /// no variables. RethrowErrors makes render errors surface as exceptions instead of text in
        /// the output.
        /// </summary>
        private static DotLiquid.RenderParameters BuildRenderParameters(object viewModel)
        {
            if (viewModel == null)
            {
                return new DotLiquid.RenderParameters(System.Globalization.CultureInfo.CurrentCulture) { RethrowErrors = true };
            }
            var safeProperties = RegisterSafeTypes(viewModel.GetType());
            var renderParameters = new DotLiquid.RenderParameters(System.Globalization.CultureInfo.CurrentCulture)
            {
                RethrowErrors = true,
                LocalVariables = new DotLiquid.Hash((h, s) => h.Get<DotLiquid.DropBase>("data").InvokeDrop(s))
                {
                    { "data", new DotLiquid.DropProxy(viewModel, safeProperties) },
                }
            };
            return renderParameters;
        }

        /// <summary>
        /// Registers the type with its readable property names, then recurses into member types
        /// that have their own members. Registering before recursing, and skipping types that
        /// already have a transformer, stops repeat work and ends self-referencing cycles. The
        /// property names are returned even when the type was already registered.
        /// </summary>
        private static string[] RegisterSafeTypes(Type type)
        {
            var safeProperties = DropMemberMetadata.GetMemberMetadata(type).ToArray();
            var safePropertyNames = safeProperties.Select(m => m.Name).ToArray();
            if (DotLiquid.Template.GetSafeTypeTransformer(type) == null)
            {
                DotLiquid.Template.RegisterSafeType(type, safePropertyNames);
                foreach (var nestedMetadata in safeProperties.Where(m => m.HasMembers))
                {
                    RegisterSafeTypes(nestedMetadata.BaseType);
                }
            }
            return safePropertyNames;
        }
    }
}
