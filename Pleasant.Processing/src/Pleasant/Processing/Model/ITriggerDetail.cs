/*
 * Read-only description of a trigger: its type, name and text.
 */
using System;

namespace Pleasant.Processing.Model
{
    public interface ITriggerDetail
    {
        string Type { get; }

        string Name { get;  }

        string Description { get; }
    }
}
