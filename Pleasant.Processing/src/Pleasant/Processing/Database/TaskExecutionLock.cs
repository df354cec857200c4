/*
 * Concrete, lazily loaded ActiveRecord class for execution locks; its behaviour lives in
 * TaskExecutionLockBase.
 */
using Castle.ActiveRecord;

namespace Pleasant.Processing.Database
{
    [ActiveRecord(Lazy = true)]
    public class TaskExecutionLock : TaskExecutionLockBase
    {
    }
}
