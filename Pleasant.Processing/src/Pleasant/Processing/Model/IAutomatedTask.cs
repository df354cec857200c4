/*
 * Read-only view of a task configuration: identity, name, enabled flag, trigger mode, cron
 * schedule text, trigger Type and ordered actions; AutomatedTask implements it by parsing its
 * stored type name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing.Model
{
    public interface IAutomatedTask
    {
        Guid Id { get; }

        string Name { get; }

        bool Enabled { get; }

        [Display(Name = "Trigger Mode")]
        AutomatedTaskTriggerMode TriggerMode { get; }

        [Display(Name = "Schedule")]
        string CronExpression { get; }

        Type Trigger { get; }

        IEnumerable<IAutomatedTaskAction> Actions { get; }
    }
}
