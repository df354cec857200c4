/*
 * Disposable, scoped lookup of trigger and processor instances, either every one available or one
 * by its Type; scopes come from IProcessingResolverFactory.BeginScope.
 */
using System;
using System.Collections.Generic;
using Pleasant.DependencyInjection;

namespace Pleasant.Processing
{
    [Injectable(Cardinality = InjectableCardinality.ManyObjectScopes)]
    public interface IProcessingResolver : IDisposable
    {
        IEnumerable<ITrigger> AllTriggers();

        IEnumerable<IProcessor> AllProcessors();

        ITrigger GetTrigger(Type triggerType);

        IProcessor GetProcessor(Type processorType);
    }
}
