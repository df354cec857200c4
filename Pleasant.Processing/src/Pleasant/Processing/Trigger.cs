/*
 * Base classes for triggers: Trigger<TData> fixes DataType to TData, while the plain base reports
 * null, so the trigger supplies no input data type.
 */
using System;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing
{
    [Injectable(InjectableCardinality.ByConvention)]
    public abstract class Trigger : ITrigger
    {
        public abstract String Name { get; }
        public abstract String Description { get; }
        public virtual Type DataType => null;
    }

    public abstract class Trigger<TData> : Trigger
    {
        public sealed override Type DataType => typeof(TData);
    }
}
