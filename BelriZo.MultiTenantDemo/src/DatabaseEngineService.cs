using BelriZo.Business.Data;
using BelriZo.Proxy.MultiTenantDemo;
using MelveTec;
using Pleasant.DependencyInjection;

namespace BelriZo.MultiTenantDemo
{
    /// <summary>
    /// A tenant's database: a SQLite file in the data folder named after its host, with the BelriZo model, seeded as
    /// the site seeds its own. It is registered as the default engine of the current tenant's registry (the ambient
    /// host's); a tenant whose engine is registered already gets that one.
    /// </summary>
    public class DatabaseEngineService : IDatabaseEngineService
    {
        public DatabaseEngine DatabaseEngine { get; private set; }

        public void Start(string host)
        {
            var registry = Service.Get<IDatabaseEngineRegistry>();
            if (registry.HasEngineFor<IAccessRow>())
            {
                DatabaseEngine = registry.GetEngineFor<IAccessRow>();
                return;
            }
            DatabaseEngine = BelriZoDatabase.Initialize(new ConnectionInfo(DatabaseSQLite.DatabaseTypeName, DatabaseSQLite.BuildConnectionString(PathFromHost(host))));
            DatabaseInitializer.Initialize(PasswordServerActivation.EditAccessLevels, PasswordServerActivation.EditEmailTemplates,
                PasswordServerActivation.IsRegistered, PasswordServerActivation.IsResetEdition);
        }

        /// <summary>
        /// The file of the host's database.
        /// </summary>
        public static string PathFromHost(string host)
        {
            return DatabaseSQLite.MakePath(host);
        }
    }
}
