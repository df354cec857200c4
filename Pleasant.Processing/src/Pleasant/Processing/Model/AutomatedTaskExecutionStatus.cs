/*
 * Outcome of a task's last run as shown in summaries; NotRun is zero and is displayed as "Not
 * Run".
 */
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Processing.Model
{
    public enum AutomatedTaskExecutionStatus
    {
        [Display(Name = "Not Run")]
        NotRun = 0,
        Success,
        Error,
        Incomplete
    }
}
