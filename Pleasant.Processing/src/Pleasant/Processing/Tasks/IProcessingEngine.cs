using System;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing.Tasks
{
    /// <summary>
    /// Fires the automated tasks bound to a trigger type (ProcessingEngine). The stored trigger
    /// instances of the older engine keep Pleasant.Processing.IProcessingEngine.
    /// </summary>
    [Injectable(InjectableCardinality.ExactlyOne)]
    public interface IProcessingEngine
    {
        void FireTrigger(Type triggerType, IEnumerableDataSourceFactory data);
    }
}
