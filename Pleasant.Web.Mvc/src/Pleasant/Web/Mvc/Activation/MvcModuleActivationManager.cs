/*
 * Keeps module activators in dependency order and runs one lifecycle step on all of them.
 * InitializeMvcModuleActivators must run first: it keys each activator by its concrete type,
 * resolves each activator's Dependencies types to registered activators, and stores the reversed
 * sort of the resulting graph. The start steps then walk that stored order and shutdown walks it
 * backwards. Until initialization, or after Clear, the list is empty and every step does nothing.
 */
using Pleasant.Algorithms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Web.Mvc.Activation
{
    public static class MvcModuleActivationManager 
    {
        private static readonly Pleasant.Logging.ILog Log = Pleasant.Logging.LogManager.GetCurrentClassLogger();

        static MvcModuleActivationManager()
        {
            Clear();
        }

        static IEnumerable<IMvcModuleActivator> SortedMvcModuleActivators { get; set; }

        public static void InitializeMvcModuleActivators(IEnumerable<IMvcModuleActivator> mvcModuleActivators)
        {
            // Two activators of the same concrete type make ToDictionary throw ArgumentException.
            var typeObjectMapping = mvcModuleActivators.ToDictionary(x => x.GetType());
            var dependencyGraph = new DependencyGraph<IMvcModuleActivator>(typeObjectMapping.Values, t =>
            {
                var dependenceTypes = t.Dependencies;
                // Select is lazy, so a dependency with no registered activator throws only when
                // the graph enumerates it, and the ToList below forces that inside this method.
                return dependenceTypes.Select(d =>
                {
                    if (!typeObjectMapping.Keys.Any(x => x.IsAssignableFrom(d)))
                        throw new Exception(string.Format("MvcModuleActivator object of type {0} not registered", d));
                    return typeObjectMapping[d];
                });
            });

            // ToList fixes the order once, so each later step reuses it instead of sorting again.
            SortedMvcModuleActivators = dependencyGraph.GetSorted().Reverse().ToList();
        }

        /// <summary>
        /// Runs each activator's step, dependencies first.
        /// </summary>
        public static void PreApplicationStart()
        {
            Run(SortedMvcModuleActivators, activator => activator.PreApplicationStart());
        }

        public static void PostApplicationStart()
        {
            Run(SortedMvcModuleActivators, activator => activator.PostApplicationStart());
        }

        /// <summary>
        /// Shuts the activators down in reverse order, dependants before what they depend on.
        /// </summary>
        public static void ApplicationShutdown()
        {
            // The property is typed as IEnumerable, so this is LINQ Reverse: it yields a reversed
            // sequence and leaves the stored order intact for the start steps.
            Run(SortedMvcModuleActivators.Reverse(), activator => activator.ApplicationShutdown());
        }

        /// <summary>
        /// A failing step is logged, then rethrown: ASP.NET shows it to the first request only.
        /// </summary>
        private static void Run(IEnumerable<IMvcModuleActivator> activators, Action<IMvcModuleActivator> step)
        {
            // One try covers the whole loop, so the first failing activator stops all later ones.
            try
            {
                foreach (var activator in activators)
                    step(activator);
            }
            catch (Exception ex)
            {
                Log.Fatal("The site's start or shutdown failed.", ex);
                throw;
            }
        }

        internal static void Clear()
        {
            SortedMvcModuleActivators = Enumerable.Empty<IMvcModuleActivator>();
        }
    }
}
