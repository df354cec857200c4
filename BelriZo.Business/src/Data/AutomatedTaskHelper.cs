/*
 * Builds task definitions that each carry one action naming a processor type and an optional
 * parameters object. ScheduledTask sets Scheduled mode with a cron expression. TriggeredTask sets
 * Triggered mode with a trigger type. EmailTask is a TriggeredTask with
 * SecureEmailTemplateProcesssor as its processor and is always enabled.
 */
using System;
using Pleasant.Processing;
using Pleasant.Processing.Model;
using Pleasant.Templating;
using BelriZo.Business.Templates;

namespace BelriZo.Business.Data
{
    public static class AutomatedTaskHelper
    {
        /// <summary>
        /// The cron string is stored as given; nothing here checks its syntax.
        /// </summary>
        public static IAutomatedTask ScheduledTask<TProcessor>(Guid taskId, string name, string cron, bool enabled = true, object parameters = null)
            where TProcessor : class, IProcessor
        {
            return new AutomatedTask
            {
                Id = taskId,
                Name = name,
                Enabled = enabled,
                TriggerMode = AutomatedTaskTriggerMode.Scheduled,
                CronExpression = cron,
                Actions =
                {
                    new AutomatedTaskAction
                    {
                        // The processor is recorded as a Type, and the parameters object is kept
                        // as passed, null included. The action is added to the task's existing
                        // Actions collection.
                        ProcessorType = typeof(TProcessor),
                        Parameters = parameters
                    }
                }
            };
        }

        /// <summary>
        /// Sets TriggerType instead of a cron expression, which stays unset.
        /// </summary>
        public static IAutomatedTask TriggeredTask<TTrigger, TProcessor>(Guid taskId, string name, bool enabled = true, object parameters = null)
            where TTrigger : class, ITrigger
            where TProcessor : class, IProcessor
        {
            return new AutomatedTask
            {
                Id = taskId,
                Name = name,
                Enabled = enabled,
                TriggerMode = AutomatedTaskTriggerMode.Triggered,
                TriggerType = typeof(TTrigger),
                Actions =
                {
                    new AutomatedTaskAction
                    {
                        ProcessorType = typeof(TProcessor),
                        Parameters = parameters
                    }
                }
            };
        }

        public static IAutomatedTask EmailTask<TTrigger>(Guid taskId, string name, TemplateProcessorParameters parameters)
            where TTrigger : class, ITrigger
        {
            return TriggeredTask<TTrigger, SecureEmailTemplateProcesssor>(taskId, name, true, parameters);
        }
    }
}
