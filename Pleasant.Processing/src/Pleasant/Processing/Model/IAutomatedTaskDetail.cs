/*
 * Task view that swaps the trigger Type and actions for display details and adds candidate next
 * actions and validation errors; AutomatedTaskSummary.Build reads it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing.Model
{
    public interface IAutomatedTaskDetail : IAutomatedTask
    {
        ITriggerDetail Trigger { get; }

        IEnumerable<IAutomatedTaskActionDetail> Actions { get; }

        [Display(Name = "Next Actions")]
        IEnumerable<IAutomatedTaskActionDetail> NextActions { get; }

        [Display(Name = "Validation Errors")]
        IEnumerable<ValidationResult> ValidationErrors { get; }
    }
}
