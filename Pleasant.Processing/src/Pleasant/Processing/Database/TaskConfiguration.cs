/*
 * Concrete, lazily loaded ActiveRecord class for task configurations; all members come from
 * TaskConfigurationBase.
 */
namespace Pleasant.Processing.Database
{
    using Castle.ActiveRecord;

    [ActiveRecord(Lazy = true)]
    public class TaskConfiguration : TaskConfigurationBase
    {
    }
}
