/*
 * Settings for the Quartz processing scheduler: the repository monitor's cron schedule, the job
 * and trigger listeners, and raw Quartz properties. Job listeners start with a LoggingJobListener.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Pleasant.DependencyInjection;
using Quartz;

namespace Pleasant.Processing.Quartz
{
    [Injectable]
    public class QuartzProcessingSchedulerConfiguration
    {
        public string DbMonitorCronString { get; set; } = "0 0/1 * 1/1 * ? *";

        public ICollection<IJobListener> JobListeners { get; } = new List<IJobListener> { new LoggingJobListener() };
        public ICollection<ITriggerListener> TriggerListeners { get; } = new List<ITriggerListener>();
        public NameValueCollection QuartzSchedulerProperties { get; } = new NameValueCollection();
    }
}
