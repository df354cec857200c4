/*
 * Injectable description of a trigger: a display name, a description and an associated data Type.
 */
using System;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing
{
    [Injectable]
    public interface ITrigger
    {
        string Name { get; }

        string Description { get; }

        Type DataType { get; }
    }
}
