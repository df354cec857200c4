/*
 * An action enriched for display with the processor's name, its description, the name of its
 * parameter type and its expected input Type.
 */
using System;

namespace Pleasant.Processing.Model
{
    public interface IAutomatedTaskActionDetail : IAutomatedTaskAction
    {
        string Name { get; }

        string Description { get; }

        string ParametersType { get; }

        Type InputType { get; }
    }
}
