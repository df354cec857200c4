using System;
using System.Linq;
using BelriZo.Business;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriZo.Business.Tests
{
    /// <summary>
    /// The program's container with the business layer's modules, and a new PostgreSQL database
    /// (MELVETEC_TEST_POSTGRESQL names a role that may create one) built from the BelriZo model and
    /// structure, seeded by DatabaseInitializer.
    /// </summary>
    public static class BusinessSetup
    {
        public static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        static BusinessSetup()
        {
            // The business layer's assemblies are loaded so that the container finds their modules.
            foreach (var name in typeof(BelriZoBusinessLayer).Assembly.GetReferencedAssemblies().Where(n => !n.Name.StartsWith("System")))
            {
                System.Reflection.Assembly.Load(name);
            }
            typeof(BelriZo.ActivationRequestPlugin.ActivationRequestPlugin).Assembly.GetTypes();
            typeof(Pleasant.Activation.IsolatedStorage.IsolatedStorageActivationStore).Assembly.GetTypes();
            typeof(Pleasant.Activation.WebClient.WebActivationClient).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new ApplicationModuleLevel());
            // As the site's start does: the licence state comes from the program's activation manager,
            // which finds no lease here, so the server runs unregistered.
            PasswordServerActivation.Initialize(Service.Get<Pleasant.Activation.ActivationManager>());
        }

        /// <summary>Makes sure the container and the licence state are in place.</summary>
        public static void Start()
        {
        }

        public static ConnectionInfo NewDatabase()
        {
            var name = "belrizo_" + Guid.NewGuid().ToString("N");
            using (var admin = Database.Create("PostgreSQL", PostgreSQL + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
            return new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(PostgreSQL, "Database", name) + ";Pooling=false");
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

        /// <summary>A new user without roles or access.</summary>
        public static void AddUser(string userName)
        {
            using (var scope = new TransactionDataScope(RepoSource.New()))
            {
                var user = scope.Repository.New<IUser>();
                user.UserName = userName;
                user.SetLocalPassword(userName);
                scope.Repository.Save(user);
                scope.FlushAndComplete();
            }
        }

        /// <summary>An engine on a new database with the current structure, seeded as an unregistered server.</summary>
        public static DatabaseEngine NewSeededEngine()
        {
            var engine = BelriZoDatabase.Initialize(NewDatabase());
            DatabaseInitializer.Initialize(PasswordServerActivation.EditAccessLevels, PasswordServerActivation.EditEmailTemplates,
                PasswordServerActivation.IsRegistered, PasswordServerActivation.IsResetEdition);
            return engine;
        }
    }
}

namespace BelriZo.Business.Tests
{
    /// <summary>
    /// What the web site hands the business layer in the program: the port it answers on (the embedded web
    /// server's 10001), and the mail account stored in the database.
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
            typeMappings.Register<Pleasant.Net.Mail.Smtp.IPrimarySmtpAccountSource, OldDbSmtpAccountSource>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();
    }
}
