/*
 * Builds one database engine per configuration factory, initializes every engine before the
 * application starts, and then runs each configuration's startup action against its engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;
using Pleasant.Web.Mvc.Activation;
using Pleasant.Web.Mvc.Config;

namespace Pleasant.Web.Mvc
{
    public sealed class MelveTecMvcActivator : IMvcModuleActivator
    {
        private readonly IDictionary<IMelveTecMvcConfig, DatabaseEngine> _dbConfigs;

        public MelveTecMvcActivator(IEnumerable<IMelveTecMvcConfigFactory> dbConfigFactories)
        {
            if(dbConfigFactories == null)
                throw new ArgumentNullException("dbConfigFactories");

            // Each built config becomes a key, so two factories returning equal configs make
            // ToDictionary throw; the engines are only constructed here, not initialized.
            _dbConfigs = dbConfigFactories
                .Select(x => x.Build())
                .ToDictionary(k => k, v => new DatabaseEngine(v.EngineConfiguration));
        }

        public System.Collections.Generic.IEnumerable<Type> Dependencies
        {
            get { return Enumerable.Empty<Type>(); }
        }

        public void PreApplicationStart()
        {
            foreach(var db in _dbConfigs.Values)
            {
                db.Initialize();
            }
        }

        public void PostApplicationStart()
        {
            // Configs without a DatabaseStartupAction are skipped; the action gets the engine that
            // PreApplicationStart initialized, provided that method ran first.
            foreach(var config in _dbConfigs.Where(config => config.Key.DatabaseStartupAction != null))
            {
                config.Key.DatabaseStartupAction(config.Value);
            }
        }

        public void ApplicationShutdown()
        {
        }
    }
}
