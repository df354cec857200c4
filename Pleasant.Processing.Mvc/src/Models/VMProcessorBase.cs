/*
 * Edit view model for a processor instance, plus the abstract hierarchy for processor-specific
 * view models. Loading copies the name and description from the model's live IProcessor when there
 * is one, and builds Parameters through the injected factory. Saving writes the processor type
 * string and, when Parameters is present, the object returned by ToObject. VMProcessor<TProcessor>
 * fixes ForType to the processor type it serves.
 */
using System;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System.ComponentModel.DataAnnotations;
using Pleasant.Extensions;
using System.ComponentModel;
using Pleasant.Web.Mvc;

namespace Pleasant.Processing.Mvc.Models
{
    public class VMProcessorBase : VMBase<VMProcessorBase, IProcessorInstance> 
    {
        private readonly ProcessorParametersViewModelFactory _parametersViewModelFactory;

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap IdMap = null;

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap VersionMap = null;

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap ProcessorTypeMap = null;

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap InputTypeMap = null;

        public VMProcessorBase(ProcessorParametersViewModelFactory parametersViewModelFactory)
            : base(false)
        {
            IdMap = ModelMap(m => m.Id);
            VersionMap = ModelMap(m => m.RecordVersion);
            ProcessorTypeMap = ModelMap(m => m.ActualProcessorType.SimpleAssemblyQualifiedName());
            // InputType is mapped from what the model's trigger yields for this very processor
            // instance, not from the processor itself.
            InputTypeMap = ModelMap(m => m.Trigger.YieldsFor( m ));

            // The factory is required because DoSpecialLoadFromModel calls it whenever the model
            // has an instance. The maps above are registered before this check runs.
            if ( parametersViewModelFactory == null )
            {
                throw new ArgumentNullException("parametersViewModelFactory");
            }
            _parametersViewModelFactory = parametersViewModelFactory;
        }

        public VMProcessorBase()
            :base(true)
        {
            IdMap = ModelMap(m => m.Id);
            VersionMap = ModelMap(m => m.RecordVersion);
            ProcessorTypeMap = ModelMap( m => m.ActualProcessorType.SimpleAssemblyQualifiedName() );
            InputTypeMap = ModelMap(m => m.Trigger.YieldsFor( m ));

            // This constructor always throws after setting up the maps, so only the factory-taking
            // constructor can produce a usable instance.
            throw new NotImplementedException("Use injection constructor or ProcessorViewModelFactory");
        }

        [Required]
        public int Version { get; set; }

        [DisplayName("Processor")]
        [Required, NoAutoSaveAttribute]
        public string ProcessorType { get; set; }

        [ReadOnly(true)]
        public string Name { get; set; }

        [ReadOnly(true)]
        public string Description { get; set; }

        [ReadOnly(true)]
        public Type InputType { get; set; }

        public VMProcessorParameters Parameters { get; set; }

        protected override void DoSpecialLoadFromModel(IProcessorInstance model, bool displayFieldsOnly)
        {
            // When the model has no instance, Name, Description and Parameters keep whatever
            // values they held before.
            IProcessor ip = model.Instance;
            if (ip != null)
            {
                Name = ip.Name;
                Description = ip.Description;
                Parameters = _parametersViewModelFactory.FromModel(model.ParameterObject);
            }
        }

        protected override void DoSpecialSaveToModel(IProcessorInstance model)
        {
            // ProcessorType is copied even when it is null or empty. The model's parameter object
            // is replaced only when a Parameters view model exists, so a missing one leaves the
            // stored object unchanged.
            model.ProcessorType = ProcessorType;
            if (Parameters != null)
            {
                model.ParameterObject = Parameters.ToObject();
            }
        }
    }

    /// <summary>
    /// Concrete fallback used when no processor-specific view model applies. It adds no behaviour.
    /// </summary>
    public class VMProcessorDefault : VMProcessorBase
    {
        public VMProcessorDefault(ProcessorParametersViewModelFactory parametersViewModelFactory)
            : base(parametersViewModelFactory)
        {
        }
    }

    public abstract class VMProcessor : VMProcessorBase
    {
        /// <summary>
        /// the type of processor of this view model is created for
        /// </summary>
        public abstract Type ForType { get; }

        protected VMProcessor(ProcessorParametersViewModelFactory parametersViewModelFactory)
            : base(parametersViewModelFactory)
        {
        }

        /// <summary>
        /// It chains to the throwing parameterless base constructor, so subclasses must use the
        /// protected constructor that takes the factory.
        /// </summary>
        private VMProcessor()
        {
        }
    }

    public abstract class VMProcessor<TProcessor> : VMProcessor 
        where TProcessor : IProcessor
    {
        /// <summary>
        /// Sealed so that every subclass reports exactly TProcessor as its target type.
        /// </summary>
        public sealed override Type ForType
        {
            get { return typeof(TProcessor);  }
        }

        protected VMProcessor(ProcessorParametersViewModelFactory parametersViewModelFactory)
            :base(parametersViewModelFactory)
        { 
        }
    }
}
