/*
 * Shared editor view model for triggers. It copies Id, record version, name and the enabled flag
 * through model maps and keeps a list of processor view models in step with the trigger's
 * processors. A full load rebuilds that list from the trigger. A display-only load keeps the
 * posted processors and refreshes each from its matching processor, or from a new one. Saving
 * rebuilds the trigger's collection in posted order, reusing stored processor objects by Id, and
 * validation rejects a name another trigger already uses.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pleasant.Web.Mvc.ViewModel;
using SelviTia.Support;

namespace Pleasant.Processing.Mvc.Models
{
    public abstract class VMTriggerBase<TViewModel,TModel>: VMBase<TViewModel, TModel>, IValidatableObject
        where TModel : class, ITriggerInstance
        where TViewModel : VMTriggerBase<TViewModel, TModel>, new()
    {
        private readonly ProcessorViewModelFactory _processorViewModelFactory;
        /// <summary>
        /// Used only by Validate, to list triggers when checking for duplicate names.
        /// </summary>
        private readonly IProcessingRepository _processingRepository;

        private ModelMap IdMap = ModelMap(m => m.Id);
        private ModelMap VersionMap = ModelMap(m => m.RecordVersion);
        private ModelMap NameMap = ModelMap(m => m.Name);
        private ModelMap EnabledMap = ModelMap(m => m.Enabled);

        protected VMTriggerBase(
            ProcessorViewModelFactory processorViewModelFactory,
            IProcessingRepository processingRepository)
            : base(false)
        {
            if (processorViewModelFactory == null) throw new System.ArgumentNullException(nameof(processorViewModelFactory));
            _processorViewModelFactory = processorViewModelFactory;
            _processingRepository = processingRepository;
        }

        [Required]
        public int Version { get; set; }

        [Required]
        public string Name { get; set; }

        public bool Enabled { get; set; }

        public IEnumerable<VMProcessorBase> Processors { get; set; }

        [ReadOnly(true)]
        public System.Type YieldsForType { get; set; }

        protected override void DoSpecialLoadFromModel(TModel model, bool displayFieldsOnly)
        {
            // YieldsForType is recomputed on every load, whatever displayFieldsOnly is.
            YieldsForType = model.YieldsFor(null);

            if (!displayFieldsOnly)
            {
                Processors = model.Processors.Select(_processorViewModelFactory.FromModel).ToList();
            }
            else
            {
                // A post with no processors leaves this null; an empty sequence makes the loop
                // below do nothing.
                if (Processors == null)
                    Processors = Enumerable.Empty<VMProcessorBase>();

                foreach (var processor in Processors)
                {
                    // SingleOrDefault throws if two of the trigger's processors share an Id.
                    var existing = model.Processors.SingleOrDefault(x => x.Id == processor.Id);
                    if (existing != null)
                        processor.LoadFromModel(existing, true);
                    else
                    {
                        // A posted processor not yet on the trigger gets a temporary instance of
                        // its type, linked to the trigger but not added to its collection, so it
                        // can be displayed.
                        var newProcessor = EntityFactory.Create<IProcessorInstance>();
                        newProcessor.ActualProcessorType = System.Type.GetType(processor.ProcessorType);
                        newProcessor.Trigger = model;
                        processor.LoadFromModel(newProcessor, true);
                    }
                }
            }
        }

        protected override void DoSpecialSaveToModel(TModel model)
        {
            // the editor passes back viewmodels for all remaining processors, but
            // the model also has the actual (persistent) objects in its collection,
            // so rather than either 1 reusing the previously used instances for existing
            // processors or 2 clearing the collection and creating new instances (both bad)
            // we have to iterate and update

            var stash = model.Processors.ToList();
            // The collection is refilled from the posted list, so processors missing from the post
            // are dropped and the order follows the post. Example: stored A, B, C and posted C, A
            // give the collection C, A, with both updated in place.
            model.Processors.Clear();

            // With no posted processors the trigger ends with an empty collection.
            if (Processors == null)
                return;

            foreach (var processor in Processors)
            {
                var existing = stash.SingleOrDefault(x => x.Id == processor.Id);
                if (existing != null)
                {
                    processor.SaveToModel(existing);
                    model.Processors.Add(existing);
                }
                else
                {
                    // A posted processor with no stored match is treated as new and built from its
                    // view model.
                    model.Processors.Add(processor.ToModel());
                }
            }
        }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Every listed trigger is compared except one with this Id, so saving a trigger under
            // its own current name passes.
            List<ValidationResult> results = new List<ValidationResult>();

            //check for duplicate names
            if (_processingRepository.List<ITriggerInstance>().Any(trigger => trigger.Name == Name && trigger.Id != this.Id))
            {
                results.Add(new ValidationResult("Trigger with this name already exists.", new[] { "Name" }));
            }
            return results;
        }
    }
}
