/*
 * Generic shortcuts that fire a trigger chosen by type argument, with or without a data source
 * factory, by forwarding to the engine's Type-based FireTrigger.
 */
using System;
using Pleasant.Processing.Model;

namespace Pleasant.Processing
{
    public static class IProcessingEngineExtensions
    {
        public static void FireTrigger<TTrigger>(this IProcessingEngine engine, IEnumerableDataSourceFactory data)
            where TTrigger : ITrigger, new()
        {
            if (engine == null)
                throw new ArgumentNullException("engine");
            engine.FireTrigger(typeof(TTrigger), data);
        }

        public static void FireTrigger<TTrigger>(this IProcessingEngine engine)
            where TTrigger : ITrigger, new()
        {
            if (engine == null)
                throw new ArgumentNullException("engine");
            // Null is passed as the data, so the tasks run without any input data.
            engine.FireTrigger(typeof(TTrigger), null);
        }
    }
}
