/*
 * Keeps the Quartz job data map layout in one place. CreateJobDataMap writes a trigger's id, name,
 * the trigger payload and the processing repository under four fixed keys. The
 * IJobExecutionContext extensions read those values back from the merged map by casting.
 */
using System;
using Pleasant.Watchers;
using Quartz;

namespace Pleasant.Processing
{
    public static class QuartzExtensions
    {
        #region Consts

        private const String ChainIdKey     = "ChainGuid";
        private const String ChainNameKey   = "ChainName";
        private const String TriggerDataKey = "ChainTriggerData";
        private const String RepositoryKey  = "ProcessorRepository";

        #endregion

        public static Guid ChainId(this IJobExecutionContext context)
        {
            // MergedJobDataMap combines the job's map with the firing trigger's map, so values the
            // engine passes for each firing are visible here.
            return (Guid)context.MergedJobDataMap.Get(ChainIdKey);
        }

        public static String ChainName(this IJobExecutionContext context)
        {
            return (String)context.MergedJobDataMap.Get(ChainNameKey);
        }

        public static IEnumerableDataSourceFactory TriggerData(this IJobExecutionContext context)
        {
            return (IEnumerableDataSourceFactory) context.MergedJobDataMap.Get(TriggerDataKey);
        }

        internal static IProcessingRepository Repository(this IJobExecutionContext context)
        {
            return (IProcessingRepository) context.MergedJobDataMap.Get(RepositoryKey);
        }

        internal static JobDataMap CreateJobDataMap(this ITriggerInstance trigger, IEnumerableDataSourceFactory triggerData, IProcessingRepository repository)
        {
            var result = new JobDataMap();
            result.Put(ChainIdKey,     trigger.Id);
            result.Put(ChainNameKey,   trigger.Name);
            // triggerData may be null, which is what the engine passes for cron-scheduled firings.
            result.Put(TriggerDataKey, triggerData);
            result.Put(RepositoryKey,  repository);
            return result;
        }
    }
}
