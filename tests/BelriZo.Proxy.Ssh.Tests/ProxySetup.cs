using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelriZo.Business;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriZo.Proxy.Ssh.Tests
{
    /// <summary>
    /// The program's container with the business layer's and the SSH proxy's modules, and a new seeded
    /// PostgreSQL database (MELVETEC_TEST_POSTGRESQL names a role that may create one).
    /// </summary>
    public static class ProxySetup
    {
        public static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        static ProxySetup()
        {
            foreach (var name in typeof(SshSession).Assembly.GetReferencedAssemblies().Concat(typeof(BelriZoBusinessLayer).Assembly.GetReferencedAssemblies()).Where(n => !n.Name.StartsWith("System")))
            {
                System.Reflection.Assembly.Load(name);
            }
            typeof(BelriZo.ActivationRequestPlugin.ActivationRequestPlugin).Assembly.GetTypes();
            typeof(Pleasant.Activation.IsolatedStorage.IsolatedStorageActivationStore).Assembly.GetTypes();
            typeof(Pleasant.Activation.WebClient.WebActivationClient).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new ApplicationModuleLevel());
            PasswordServerActivation.Initialize(Service.Get<Pleasant.Activation.ActivationManager>());
        }

        /// <summary>An engine on a new database with the current structure, seeded as an unregistered server.</summary>
        public static DatabaseEngine NewSeededEngine()
        {
            var name = "belrizo_" + Guid.NewGuid().ToString("N");
            using (var admin = Database.Create("PostgreSQL", PostgreSQL + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
            var engine = BelriZoDatabase.Initialize(new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(PostgreSQL, "Database", name) + ";Pooling=false"));
            DatabaseInitializer.Initialize(PasswordServerActivation.EditAccessLevels, PasswordServerActivation.EditEmailTemplates,
                PasswordServerActivation.IsRegistered, PasswordServerActivation.IsResetEdition);
            return engine;
        }

        /// <summary>A data context acting as the user of that name.</summary>
        public static BelriZoDataContext ContextOf(string userName)
        {
            using (var scope = new DataScope(RepoSource.New()))
            {
                var user = scope.Repository.Linq<IUser>().Single(u => u.UserName == userName);
                return new BelriZoDataContext(user.Id, user.UserName, "127.0.0.1", Guid.NewGuid().ToString(), AuditSessionType.Unknown);
            }
        }

        /// <summary>
        /// A new user whose password is its name; with proxyAccess, full access (which holds "use via proxy")
        /// to the root folder.
        /// </summary>
        public static void AddUser(string userName, bool proxyAccess)
        {
            using (var scope = new TransactionDataScope(RepoSource.New()))
            {
                var user = scope.Repository.New<IUser>();
                user.UserName = userName;
                user.SetLocalPassword(userName);
                scope.Repository.Save(user);
                if (proxyAccess)
                {
                    var row = scope.Repository.New<IAccessRow>();
                    row.User = user;
                    row.CredentialObject = scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null);
                    row.PermissionSet = scope.Repository.Single<IPermissionSet>(DatabaseInitializer.DefaultPermSetFull);
                    scope.Repository.Save(row);
                }
                scope.FlushAndComplete();
            }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}

namespace BelriZo.Proxy.Ssh.Tests
{
    /// <summary>
    /// What the web site hands the business layer in the program: the port it answers on (the embedded web
    /// server's 10001).
    /// </summary>
    public class SiteModule : ITypeMappingModule
    {
        private class SitePort : BelriZo.Configuration.IPrimaryPortProvider
        {
            public int Port => 10001;
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<BelriZo.Configuration.IPrimaryPortProvider, SitePort>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();
    }
}
