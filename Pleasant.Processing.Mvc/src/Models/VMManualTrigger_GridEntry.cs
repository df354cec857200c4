using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel;
using Pleasant.Web.Mvc;

namespace Pleasant.Processing.Mvc.Models
{
    [ReadOnly(true)]
    public class VMManualTrigger_GridEntry : VMBase<VMManualTrigger_GridEntry, IManualTrigger>
    {

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap IdMap = null;

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap NameMap = null;

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap EnabledMap = null;

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap TriggerMap = null;

        /// <summary>
        /// prepopulated on construction, saves trips through reflection later
        /// </summary>
        private ModelMap ProcessorsMap = null;

        public VMManualTrigger_GridEntry()
            : base(false)
        {
            IdMap = ModelMap(m => m.Id);
            NameMap = ModelMap(m => m.Name);
            EnabledMap = ModelMap(m => m.Enabled);
            // Maps the grid's Trigger column to the trigger instance's name, not the job's own
            // name.
            TriggerMap = ModelMap(m => m.TriggerInstance.Name);
            ProcessorsMap = ModelMap(m => m.Processors);
        }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public string Trigger { get; set; }

        [DisplayName("Actions")]
        public IEnumerable<VMProcessor_GridEntry> Processors { get; set; }

        [DisplayName("Last Status")]
        public VMExecutionLog LastStatus { get; set; }

        protected override void DoSpecialLoadFromModel( IManualTrigger model, bool displayFieldsOnly )
        {
            // Only the first history entry is read, so the history is taken to be ordered newest
            // first.
            IExecutionLog latest = model.GetExecutionHistory().FirstOrDefault();
            if ( latest == null )
            {
                // With no history, a placeholder status is built so the grid always has a
                // LastStatus: start date is DateTimeOffset.MinValue, completion comes from the
                // model's LastCompletedDate, and the entry list is empty rather than null.
                LastStatus = new VMExecutionLog 
                { 
                    StartDate = DateTimeOffset.MinValue,
                    CompleteDate = model.LastCompletedDate,
                    RunningTime = "", 
                    HasError = false,
                    Entries = Enumerable.Empty<VMExecutionLogEntry>() 
                };
                return;
            }
			LastStatus = VMExecutionLog.FromModel( latest );
        }
    }
}
