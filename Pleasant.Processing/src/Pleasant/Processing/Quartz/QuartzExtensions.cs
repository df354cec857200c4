/*
 * Extension methods that write task data into a Quartz JobDataMap under fixed keys and read it
 * back from a job execution context. CreateJobDataMap stores the task id, the task name and the
 * trigger data, and AddExecutionManager adds the execution manager to the same map. The readers
 * use MergedJobDataMap, which combines the job's and the trigger's data, and cast each value to
 * the type that was stored.
 */
using System;
using Quartz;

namespace Pleasant.Processing.Quartz
{
	public static class QuartzExtensions
	{
		private const string TaskIdKey = "TaskId";
		private const string TaskNameKey = "TaskName";
		private const string TriggerDataKey = "ChainTriggerData";
		/// <summary>
		/// The key name differs from the manager type stored under it; readers and writers only
		/// need to agree on this constant.
		/// </summary>
		private const string ExecutionManagerKey = "ProcessorRepositoryFactory";

		public static Guid TaskId(this IJobExecutionContext context)
        {
            // The unboxing cast fails if no Guid is stored under the key.
            return (Guid) context.MergedJobDataMap.Get(TaskIdKey);
        }

		public static string TaskName(this IJobExecutionContext context)
        {
            return (string) context.MergedJobDataMap.Get(TaskNameKey);
        }

        internal static IEnumerableDataSourceFactory TriggerData(this IJobExecutionContext context)
        {
            return (IEnumerableDataSourceFactory) context.MergedJobDataMap.Get(TriggerDataKey);
        }

        internal static IProcessingExecutionManager ExecutionManager(this IJobExecutionContext context)
        {
            return (IProcessingExecutionManager) context.MergedJobDataMap.Get(ExecutionManagerKey);
        }

        internal static JobDataMap AddExecutionManager(this JobDataMap data, IProcessingExecutionManager executionManager)
        {
            data.Put(ExecutionManagerKey, executionManager);
            return data;
        }

		internal static JobDataMap CreateJobDataMap(this Guid taskId, string taskName, IEnumerableDataSourceFactory triggerData)
        {
            var jobDataMap = new JobDataMap();
            // The Guid is stored as a plain object so TaskId can read it back by unboxing.
            jobDataMap.Put(TaskIdKey, (object)taskId);
            jobDataMap.Put(TaskNameKey, taskName);
            jobDataMap.Put(TriggerDataKey, triggerData);
            return jobDataMap;
		}
    }
}
