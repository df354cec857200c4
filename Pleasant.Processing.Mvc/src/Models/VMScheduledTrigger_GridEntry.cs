/*
 * A read-only grid row for a scheduled trigger. The constructor maps Id, Name, Enabled and
 * Processors from the domain model. The special load step then adds the engine's next fire time
 * and a summary of the first execution-history entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Processing.Mvc.Models
{
    [ReadOnly(true)]
	public class VMScheduledTrigger_GridEntry : VMBase<VMScheduledTrigger_GridEntry, IScheduledTrigger>
	{
		private ModelMap IdMap;
		private ModelMap NameMap;
		private ModelMap EnabledMap;
		private ModelMap ProcessorsMap;

		public VMScheduledTrigger_GridEntry()
			: base(false)
		{
			/** BEGIN MODEL MAP **/
			IdMap = ModelMap((IScheduledTrigger m) => m.Id);
			NameMap = ModelMap((IScheduledTrigger m) => m.Name);
			EnabledMap = ModelMap((IScheduledTrigger m) => m.Enabled);
			ProcessorsMap = ModelMap((IScheduledTrigger m) => m.Processors);
			/** END MODEL MAP **/
		}

		/** BEGIN ASSIGNEMENT PROPERTIES **/
		public string Name { get; set; }
		public bool Enabled { get; set; }
		[DisplayName("Next Scheduled")]
		public DateTimeOffset? NextScheduled { get; set; }
		[DisplayName("Actions")]
		public IEnumerable<VMProcessor_GridEntry> Processors { get; set; }
		[DisplayName("Last Status")]
		public VMExecutionLog LastStatus { get; set; }
		/** END ASSIGNEMENT PROPERTIES **/

		/** BEGIN SPECIAL DO PROPERTIES **/

		protected override void DoSpecialLoadFromModel(IScheduledTrigger model, bool displayFieldsOnly)
		{
			// Resolves the processing engine through the global service locator on every load and
			// asks it for the next fire time of this trigger's Id.
			this.NextScheduled = CommonServiceLocator.ServiceLocator.Current.GetInstance<IProcessingEngine>().GetNextFireTime(model.Id);
			// The cast throws InvalidCastException if the model is not also an ITriggerInstance,
			// and only the first history entry is used.
			var lastEntry = ((ITriggerInstance)model).GetExecutionHistory().FirstOrDefault();
			if (lastEntry == null)
			{
				// With no history, a placeholder log is built: StartDate is MinValue, CompleteDate
				// comes from the model, and there is no error and no entries.
				this.LastStatus = new VMExecutionLog()
				 {
					 StartDate = DateTimeOffset.MinValue,
					 CompleteDate = model.LastCompletedDate,
					 RunningTime = "",
					 HasError = false,
					 Entries = Enumerable.Empty<VMExecutionLogEntry>(),
				 };
			}
			else
			{
				this.LastStatus = VMExecutionLog.FromModel(lastEntry);
			}
		}
		/** END SPECIAL DO PROPERTIES **/
	}
}
