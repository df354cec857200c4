/*
 * Keeps a separate engine registry for each tenant and forwards every IDatabaseEngineRegistry call
 * to the registry of the current tenant. CurrentRegistry chooses that registry. Outside
 * multi-tenant demo mode it returns one shared base registry. In demo mode it uses the key from
 * IKeySource, which comes from the ambient host, and creates an empty registry the first time a
 * key is seen. Callers must therefore set the ambient host before they call any member.
 */
using System.Collections.Generic;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantDatabaseEngineRegistry : IDatabaseEngineRegistry
    {
        private readonly IKeySource _keySource;
        private readonly DatabaseEngineRegistry _baseRegistry;
        /// <summary>
        /// Maps each tenant key to its own registry. Entries are added on first use and never
        /// removed here.
        /// </summary>
        private readonly IDictionary<string, DatabaseEngineRegistry> _registries = new Dictionary<string, DatabaseEngineRegistry>();

        public MultiTenantDatabaseEngineRegistry(IKeySource keySource)
        {
            _keySource = keySource;
            _baseRegistry = new DatabaseEngineRegistry();
        }

        public DatabaseEngine GetEngineFor(System.Type entityType)
        {
            return CurrentRegistry.GetEngineFor(entityType);
        }

        public DatabaseEngine GetEngineFor<T>()
        {
            return CurrentRegistry.GetEngineFor<T>();
        }

        public bool HasEngineFor(System.Type entityType)
        {
            return CurrentRegistry.HasEngineFor(entityType);
        }

        public bool HasEngineFor<T>()
        {
            return CurrentRegistry.HasEngineFor<T>();
        }

        public void Register(DatabaseEngine engine)
        {
            CurrentRegistry.Register(engine);
        }

        public void Unregister(DatabaseEngine engine)
        {
            CurrentRegistry.Unregister(engine);
        }

        /// <summary>
        /// Get and set both act on the current tenant's registry, so the value read depends on the
        /// ambient host at the time of the call.
        /// </summary>
        public DatabaseEngine DefaultEngine
        {
            get { return CurrentRegistry.DefaultEngine; }
            set { CurrentRegistry.DefaultEngine = value; }
        }

        private IDatabaseEngineRegistry CurrentRegistry
        {
            get
            {
                if(!PasswordServerActivation.IsMultiTenantDemo) return _baseRegistry;
                string key = _keySource.Key;
                // Lazily creates the tenant's registry, so a new host starts with no engines
                // registered and no default engine.
                if(!_registries.ContainsKey(key))
                {
                    DatabaseEngineRegistry newRegistry = new DatabaseEngineRegistry();
                    _registries.Add(key, newRegistry);
                }
                return _registries[key];
            }
        }
    }
}
