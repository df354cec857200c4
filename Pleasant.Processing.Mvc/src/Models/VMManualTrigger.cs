/*
 * Edit view model for a manual trigger, built on the shared trigger base. The trigger type travels
 * as a string. On load it fills an empty model value, and on save it is resolved to a Type with
 * Type.GetType. TriggerInfo is rebuilt read-only from the model's trigger instance after the base
 * load runs.
 */
using System;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Processing.Mvc.Models
{
    public class VMManualTrigger : VMTriggerBase<VMManualTrigger, IManualTrigger>
    {

        private ModelMap TriggerTypeMap;

        public VMManualTrigger(ProcessorViewModelFactory processorViewModelFactory,
            IProcessingRepository processingRepository)
            : base(processorViewModelFactory, processingRepository)
        {
            TriggerTypeMap = ModelMap(m => m.TriggerType);
        }

        [Obsolete("Contstruction of VMManualTrigger must be done via Dependency Injection")]
        public VMManualTrigger()
            : base(null, null)
        {
            TriggerTypeMap = ModelMap(m => m.TriggerType);
        }

        [Required, NoAutoSaveAttribute]
        public string TriggerType { get; set; }

        [ReadOnly(true)]
        public VMTrigger_Info TriggerInfo { get; set; }

        protected override void DoSpecialLoadFromModel(IManualTrigger model, bool displayFieldsOnly)
        {
            // The model's type is set only when the model has none and this view model already
            // holds one, so an existing model value is never overwritten before the base load
            // reads it.
            if (string.IsNullOrEmpty(model.TriggerType) && !string.IsNullOrEmpty(TriggerType))
            {
                model.TriggerType = TriggerType;
            }
            base.DoSpecialLoadFromModel(model, displayFieldsOnly);

            TriggerInfo = VMTrigger_Info.FromTrigger(model.TriggerInstance);
        }

        protected override void DoSpecialSaveToModel(IManualTrigger model)
        {
            base.DoSpecialSaveToModel(model);
            // This Type.GetType overload returns null rather than throwing when the name cannot be
            // resolved, so ActualTriggerType may end up null.
            model.ActualTriggerType = Type.GetType(TriggerType);
        }
    }
}
