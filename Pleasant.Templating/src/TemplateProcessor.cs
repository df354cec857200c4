using CommonServiceLocator;
using Pleasant.Processing;
using System;

namespace Pleasant.Templating
{
    /// <summary>
    /// A basic template processor for the pulse server
    /// </summary>
    /// <typeparam name="TParam"></typeparam>
    /// <typeparam name="TOutput"></typeparam>
    public abstract class TemplateProcessor<TParam, TOutput> : Processor<TParam>
        where TParam:TemplateProcessorParameters, new()
    {
        #region Properties
        /// <summary>
        /// A repository to load templates with.
        /// </summary>
        protected ITemplateRepository TemplateRepository { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        ///  Constructs a new TemplateProcessor for the given type.
        /// </summary>
        /// <param name="templateRepository"></param>
        protected TemplateProcessor(ITemplateRepository templateRepository)
        {
            TemplateRepository = templateRepository;
        }
        #endregion

        #region Overrides of ProcessorBase
        public override bool Accepts(Type type)
        {
            // This will accept anything
            return AcceptsAny(type);
        }

        public override Type YieldsFor(Type input)
        {
            // Generally, we'll be no-pass-through
            return null;
        }
        #endregion

        #region Pleasant.Processor implementation
        public sealed override IEnumerableDataSourceFactory Execute(TParam parameters, IEnumerableDataSourceFactory dataSourceFactory)
        {
            ITemplate template = null;
            if (parameters.TemplateInstanceId != null)
            {
                // An id takes precedence; the layout and data types are used only if no id is
                // given or the load returns null.
                template = TemplateRepository.Load(parameters.TemplateInstanceId.Value);
            }
            if (template == null)
            {
                // Blank strings become null, and Type.GetType also returns null when a name cannot
                // be resolved, so the repository may get null types.
                var layoutType = string.IsNullOrWhiteSpace(parameters.TemplateLayoutType) ? null : Type.GetType(parameters.TemplateLayoutType);
                var dataType = string.IsNullOrWhiteSpace(parameters.TemplateDataType) ? null : Type.GetType(parameters.TemplateDataType);                
                template = TemplateRepository.Load(layoutType, dataType);
            }
            // The template is passed on even if the repository returned null.
            return Execute(template, parameters, dataSourceFactory);
        }

        #endregion

        #region Abstract Methods
        /// <summary>
        /// Executes the template and returns the output.
        /// </summary>
        /// <param name="template"> The template</param>
        /// <param name="parameters"></param>
        /// <param name="dataSourceFactory"></param>
        /// <returns></returns>
        public virtual IEnumerableDataSourceFactory Execute(ITemplate template, TParam parameters, IEnumerableDataSourceFactory dataSourceFactory)
        {
            // Dynamic because the renderer's generic type is known only at run time from the
            // template's layout type.
            dynamic templateRenderer;
            try
            {
                var rendererType = typeof(ITemplateRenderer<,>).MakeGenericType(template.LayoutType, typeof(TOutput));
                // Any lookup failure, including an unregistered renderer, is rethrown below as a
                // general exception without the original as inner exception.
                templateRenderer = ServiceLocator.Current.GetInstance(rendererType);
            }
            catch(Exception)
            {
                throw new Exception(string.Format("A renderer must be registered for layout type {0} to output type {1}", template.LayoutType, typeof(TOutput)));
            }
            // A template without a data type is built once with no data, and any given data source
            // is ignored.
            if (template.DataType == null)
            {
                // A null result ends processing here with no output passed on.
                var output = templateRenderer.Build(template, null);
                if(output == null) return null;
                // If there is no output just bail, don't process any data
                ProcessOuput(output, parameters, null);
            }
            else if (dataSourceFactory == null)
            {
                // A data-bound template needs a data source; a null factory is rejected instead of
                // rendering nothing.
                throw new ArgumentException("Data expected!", "dataSourceFactory");
            }
            else
            {
                // The data source is disposed even if rendering or output processing throws
                // partway through.
                using (var dataSource = dataSourceFactory.Create())
                {
                    foreach (var data in dataSource.GetData())
                    {
                        // Built once per record; a null result for one record skips just that
                        // record.
                        dynamic dynValue = templateRenderer.Build(template, data);
                        if (dynValue != null)
                        {
                            // If the output is null we don't *have* to output ... pass because some processors simply may not 
                            // place output anywhere
                            ProcessOuput(dynValue, parameters, data);
                        }
                    }
                }
            }
            // Always returns null, so nothing is passed on down the pipeline, matching YieldsFor.
            return null;
        }
        #endregion

        /// <summary>
        /// Processes the output.
        /// </summary>
        /// <param name="output">The output to process</param>
        /// <param name="parameters">The processing parameters.</param>
        /// <param name="data">The data 
        /// <remarks>This is used for dynamically casting the renderer output object (i.e. Destination message, etc) before sending off to the destination.</remarks></param>
        protected abstract void ProcessOuput(TOutput output, TParam parameters, object data);
    }
}
