/*
 * Read-only list and grid view models for processors. VMProcessorList takes a snapshot of a
 * trigger's processors and the type it yields, from either a manual or a scheduled trigger.
 * VMProcessor_GridEntry maps only the id and the processor instance's name.
 */
using System;
using System.Collections.Generic;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System.ComponentModel.DataAnnotations;
using Pleasant.Extensions;
using System.Linq;
using System.ComponentModel;
using Pleasant.Web.Mvc;

namespace Pleasant.Processing.Mvc.Models
{

    [ReadOnly(true)]
    public class VMProcessorList
    {
        public VMProcessorList( VMManualTrigger trigger )
        {
            // ToList enumerates the trigger's processors once into a new list, so later changes to
            // the source sequence do not show up here.
            Processors = trigger.Processors.ToList();
            YeildsForType = trigger.YieldsForType;
        }

        public VMProcessorList( VMScheduledTrigger trigger )
        {
            Processors = trigger.Processors.ToList();
            YeildsForType = trigger.YieldsForType;
        }

        public IList<VMProcessorBase> Processors { get; set; }

        public Type YeildsForType { get; set; }
    }


    [ReadOnly(true)]
    public class VMProcessor_GridEntry : VMBase<VMProcessor_GridEntry, IProcessorInstance>
    {
        private ModelMap IdMap = null;

        private ModelMap NameMap = null;

        public VMProcessor_GridEntry()
            : base(false)
        {
            IdMap = ModelMap(m => m.Id);
            // The name is read through the model's live Instance rather than from a stored field.
            NameMap = ModelMap(m => m.Instance.Name);
        }

        public string Name { get; set; }
    }
}
