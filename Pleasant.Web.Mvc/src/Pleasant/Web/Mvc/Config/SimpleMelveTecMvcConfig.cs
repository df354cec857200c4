/*
 * Holds a database engine configuration and an optional startup action, and serves as its own
 * factory, since Build returns this same instance. The builder constructor passes a fresh
 * DatabaseEngineConfigurationBuilder to the given function and hands the result to the other
 * constructor. A function that returns null therefore also ends in ArgumentNullException, while
 * the startup action may stay null.
 */
using MelveTec;
using System;

namespace Pleasant.Web.Mvc.Config
{
    public sealed class SimpleMelveTecMvcConfig : IMelveTecMvcConfigFactory, IMelveTecMvcConfig
    {
        public DatabaseEngineConfiguration EngineConfiguration { get; private set; }
        public Action<DatabaseEngine> DatabaseStartupAction { get; private set; }

        public SimpleMelveTecMvcConfig(Func<DatabaseEngineConfigurationBuilder, DatabaseEngineConfiguration> builder, Action<DatabaseEngine> databaseStartupAction = null)
            : this(builder(new DatabaseEngineConfigurationBuilder()), databaseStartupAction)
        {
        }
        public SimpleMelveTecMvcConfig(DatabaseEngineConfiguration engineConfiguration, Action<DatabaseEngine> databaseStartupAction = null)
        {
            if (engineConfiguration == null)
                throw new ArgumentNullException("engineConfiguration");

            EngineConfiguration = engineConfiguration;
            DatabaseStartupAction = databaseStartupAction;
        }

        public IMelveTecMvcConfig Build()
        {
            return this;
        }
    }
}
