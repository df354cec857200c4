/*
 * Reads and writes trigger instances through the data layer registered for ITriggerInstance. Each
 * operation opens its own scope that inherits that source, and writes also run in a transaction.
 * The constructor records the type names of the injected processors and triggers and requires a
 * database engine for ITriggerInstance. Reads go through Query, which hides every trigger that
 * uses an unregistered trigger or processor type, so List and Single never return such triggers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Core;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Processing.Triggers;
using SelviTia.Support;

namespace Pleasant.Processing
{
    public partial class DbProcessingRepository : IProcessingRepository
    {
        /// <summary>
        /// Lazy Selects over the injected sequences, so each Contains check in Query enumerates
        /// them again. The names are compared as plain strings with the stored TriggerType and
        /// ProcessorType values.
        /// </summary>
        private readonly IEnumerable<string> _registeredProcessorTypes;
        private readonly IEnumerable<string> _registeredTriggerTypes;

        public DbProcessingRepository(IEnumerable<IProcessor> processors, IEnumerable<ITrigger> triggers)
        {
            if (processors == null)
            {
                throw new ArgumentNullException("processors");
            }
            if (triggers == null)
            {
                throw new ArgumentNullException("triggers");
            }
            _registeredProcessorTypes = processors.Select(x => x.GetType().SimpleAssemblyQualifiedName());
            _registeredTriggerTypes = triggers.Select(x => x.GetType().SimpleAssemblyQualifiedName());

            // Checks at construction time, so a missing engine is reported here rather than at the
            // first query.
            IDatabaseEngineRegistry registry = Service.Get<IDatabaseEngineRegistry>();
            if (!registry.HasEngineFor<ITriggerInstance>())
            {
                throw new Exception("Unable to create repository. No DB engine registered containing ITriggerInstance.");
            }
        }

        #region IProcessingRepository Members

        public IEnumerable<T> List<T>() where T : class, ITriggerInstance
        {
            IEnumerable<T> ret;
            // Query reads DataScope.CurrentRepository, so it has to be called while this scope is
            // open.
            using (new DataScope(RepoSource.Inherit<ITriggerInstance>()))
            {
                ret = Query<T>().ToList();
            }
            return ret;
        }

        public T Single<T>(Guid id) where T : class, ITriggerInstance
        {
            T ret;
            using (new DataScope(RepoSource.Inherit<ITriggerInstance>()))
            {
                // Throws when no visible trigger has this id, which includes a stored trigger that
                // Query filtered out for an unregistered type.
                ret = Query<T>().Single(x => x.Id == id);
            }
            return ret;
        }

        public T NewTrigger<T>() where T : class, ITriggerInstance
        {
            return EntityFactory.Create<T>();
        }

        public T NewProcessor<T>() where T : class, IProcessorInstance
        {
            return EntityFactory.Create<T>();
        }

        public void Save(ITriggerInstance trigger)
        {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<ITriggerInstance>()))
            {
                // Complete marks the transaction scope as finished before it is disposed. Without
                // that call the save is not completed.
                scope.Repository.SaveAndFlush(trigger);
                scope.Complete();
            }
        }

        public void Delete(ITriggerInstance trigger)
        {
            using (var scope = new TransactionDataScope(RepoSource.Inherit<ITriggerInstance>()))
            {
                scope.Repository.DeleteAndFlush(trigger);
                scope.Complete();
            }
        }

        public bool SupportsConcurrentTransactions
        {
            get
            {
                IDatabaseEngineRegistry registry = Service.Get<IDatabaseEngineRegistry>();
                // Returns false when no engine is registered. Otherwise it creates a database from
                // the engine only to read this flag.
                return (registry.HasEngineFor<ITriggerInstance>() &&
                        registry.GetEngineFor<ITriggerInstance>().CreateDatabase().SupportsConcurrentTransactions)
                    ;
            }
        }

        #endregion

        /// <summary>
        /// The triggers of the current data scope whose trigger type and processors are all
        /// registered; the others can neither be shown nor run.
        /// </summary>
        private IQueryable<T> Query<T>() where T : class, ITriggerInstance
        {
            // Every row of T is loaded into memory first, and the filters then run in memory.
            // Non-manual triggers always pass the first filter. A trigger with no processors
            // passes the second one. For example, a chain whose second processor type is no longer
            // registered is dropped.
            return DataScope.CurrentRepository.Linq<T>().ToList()
                .Where(t => !(t is IManualTrigger manual) || _registeredTriggerTypes.Contains(manual.TriggerType))
                .Where(t => t.Processors.All(p => _registeredProcessorTypes.Contains(p.ProcessorType)))
                .AsQueryable();
        }
    }
}
