/*
 * Contract for checking a task configuration and for listing the actions that could follow it;
 * trigger and processor Types are turned into instances through resolver delegates the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pleasant.Extensions;
using Pleasant.Processing.Model;

namespace Pleasant.Processing
{
    public interface IAutomatedTaskValidator
    {
        IEnumerable<ValidationResult> Validate(IAutomatedTask config, Func<Type, ITrigger> triggerResolver, Func<Type, IProcessor> processorResolver);
        IEnumerable<IAutomatedTaskActionDetail> NextActions(IAutomatedTask config, Func<Type, ITrigger> triggerResolver, Func<IEnumerable<IProcessor>> processorsResolver);
    }
}
