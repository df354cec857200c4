/*
 * Opens a dependency scope for each use of triggers and processors. BeginScope collects type
 * mappings from every module and opens a nested scope of the base resolver, tagged with
 * InstancePerProcessingResolver. The returned resolver answers all trigger and processor lookups
 * from that scope, and disposing the resolver disposes the scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace Pleasant.Processing
{
    public class ProcessingResolverFactory : IProcessingResolverFactory
    {
        private IResolver DependencyResolver { get; }
        private IEnumerable<IProcessingResolverTypeMappingModule> Modules { get; }

        public ProcessingResolverFactory(IResolver baseResolver, IEnumerable<IProcessingResolverTypeMappingModule> modules)
        {
            DependencyResolver = baseResolver ?? throw new ArgumentNullException(nameof(baseResolver));
            Modules = modules ?? throw new ArgumentNullException(nameof(modules));
        }

        public IProcessingResolver BeginScope()
        {
            // Mappings are rebuilt on every call, so each scope gets a fresh collection from the
            // modules.
            var typeMappings = new TypeMappingCollection();
            foreach (var module in this.Modules)
                module.Build(typeMappings);

            return new ProcessingResolver(DependencyResolver.BeginNestedScope<InstancePerProcessingResolver>(typeMappings));
        }

        private class ProcessingResolver : IProcessingResolver
        {
            public ProcessingResolver(IResolver resolver)
            {
                this.Resolver = resolver;
            }

            private IResolver Resolver { get; }

            public void Dispose()
            {
                Resolver.Dispose();
            }

            public IEnumerable<ITrigger> AllTriggers()
            {
                // ToList evaluates the instances at once, while the scope is still open.
                return Resolver.GetAllInstances<ITrigger>().ToList();
            }

            public IEnumerable<IProcessor> AllProcessors()
            {
                return Resolver.GetAllInstances<IProcessor>().ToList();
            }

            public ITrigger GetTrigger(Type triggerType)
            {
                return ResolveType<ITrigger>(triggerType);
            }

            public IProcessor GetProcessor(Type processorType)
            {
                return ResolveType<IProcessor>(processorType);
            }

            private T ResolveType<T>(Type type)
                where T : class
            {
                // A null type gives null rather than an error, which the validator then reports as
                // a missing trigger or action.
                if (type == null)
                    return null;
                // A type that does not implement the requested interface throws instead of being
                // resolved.
                if (!type.HasInterface<T>())
                    throw new ArgumentException(String.Format("{0} does not implement {1}", type.Name, typeof(T).Name));
                
                return (T)Resolver.GetInstance(type);
            }
        }
    }
}
