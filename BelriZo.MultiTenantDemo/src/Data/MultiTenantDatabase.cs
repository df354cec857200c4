using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.MultiTenantDemo.Data
{
    /// <summary>
    /// The demo's two shared databases, SQLite files in the data folder beside the tenants' own: the tenants
    /// (MultiTenant.db) and the proxies' root certificate, one for all tenants (MultiTenantCertificates.db, the
    /// BelriZo model). Neither is registered: the tenants' registries hold only each tenant's database.
    /// </summary>
    public class MultiTenantDatabase : IMultiTenantDatabase
    {
        public DatabaseEngine MultiTenantEngine { get; private set; }

        public DatabaseEngine CertificateEngine { get; private set; }

        public void Start()
        {
            MultiTenantEngine = Start("MultiTenant", new MultiTenantDatabaseStructure());
        }

        public void StartCertificateDb()
        {
            CertificateEngine = Start("MultiTenantCertificates", new BelriZoDatabaseStructure());
        }

        private static DatabaseEngine Start(string name, ModelDatabaseStructure structure)
        {
            var engine = new DatabaseEngine(c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, DatabaseSQLite.BuildConnectionString(DatabaseSQLite.MakePath(name)))
                .WithModelAndStructure(structure).RegisterEngine(false));
            engine.Initialize();
            return engine;
        }
    }
}
