/*
 * Concrete, lazily loaded ActiveRecord class for execution logs; its behaviour lives in
 * TaskExecutionLogBase.
 */
using Castle.ActiveRecord;

namespace Pleasant.Processing.Database
{
    [ActiveRecord(Lazy = true)]
    public class TaskExecutionLog : TaskExecutionLogBase
    {
    }
}
