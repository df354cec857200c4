/*
 * How a task starts: Scheduled, the zero default, or Triggered; Triggered tasks list their trigger
 * first in summaries.
 */
namespace Pleasant.Processing.Model
{
    public enum AutomatedTaskTriggerMode
    {
        Scheduled = 0,
        Triggered
    }
}
