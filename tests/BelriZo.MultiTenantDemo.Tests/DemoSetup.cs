using System;
using System.IO;
using System.Linq;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.MultiTenantDemo.Data;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriZo.MultiTenantDemo.Tests
{
    /// <summary>
    /// The program's container as the site's bin gives it, unregistered (so not in the demo mode: the demo's module
    /// registers nothing), with the data folder in a new temporary folder; the demo's own databases started there.
    /// </summary>
    public static class DemoSetup
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "belrizo-demo-" + Guid.NewGuid().ToString("N"));

        public static readonly IMultiTenantDatabase Database = new MultiTenantDatabase();

        static DemoSetup()
        {
            foreach (var name in typeof(BelriZoBusinessLayer).Assembly.GetReferencedAssemblies().Where(n => !n.Name.StartsWith("System")))
            {
                System.Reflection.Assembly.Load(name);
            }
            typeof(BelriZo.ActivationRequestPlugin.ActivationRequestPlugin).Assembly.GetTypes();
            typeof(Pleasant.Activation.IsolatedStorage.IsolatedStorageActivationStore).Assembly.GetTypes();
            typeof(Pleasant.Activation.WebClient.WebActivationClient).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new ApplicationModuleLevel(), new MultiTenantModuleLevel());
            PasswordServerActivation.Initialize(Service.Get<Pleasant.Activation.ActivationManager>());
            Database.Start();
        }

        public static void Start()
        {
        }

        /// <summary>A tenant's record, created the given time ago.</summary>
        public static MultiTenantInfo AddTenant(string host, int port, TimeSpan age)
        {
            var info = new MultiTenantInfo { Host = host, Port = port, SshPort = port + 1, Created = DateTimeOffset.Now - age };
            new MultiTenantBusinessLayer(Database).CreateMultiTenantInfo(info);
            return info;
        }
    }

    public class DataFolderModule : ITypeMappingModule
    {
        private class TestDataFolder : IDataFolderProvider
        {
            public string DataFolder => Directory.CreateDirectory(DemoSetup.DataFolder).FullName;
        }

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IDataFolderProvider, TestDataFolder>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();
    }
}
