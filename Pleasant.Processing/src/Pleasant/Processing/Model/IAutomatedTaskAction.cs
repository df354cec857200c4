/*
 * One configured action: the processor Type to run and the parameters given to it.
 */
using System;

namespace Pleasant.Processing.Model
{
    public interface IAutomatedTaskAction
    {
        Type Processor { get; }

        object Parameters { get; }
    }
}
