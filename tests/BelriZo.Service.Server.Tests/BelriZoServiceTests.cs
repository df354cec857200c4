using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml.Linq;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using BelriZo.Service.Contract;
using BelriZo.Service.Contract.Model;
using MelveTec;
using Pleasant.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriZo.Service.Server.Tests
{
    /// <summary>
    /// Runs the service as the service host program does: WcfServiceHost in a domain of its own, configured by the
    /// service folder's BelriZoService.config on a free loopback port and a new PostgreSQL database
    /// (MELVETEC_TEST_POSTGRESQL names a role that may create one), and calls it through a WCF client. No licence key
    /// is stored, so the service runs unregistered.
    /// </summary>
    public class BelriZoServiceTests : IDisposable
    {
        private static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        private readonly string _config = Path.Combine(Path.GetTempPath(), "belrizoservice-" + Guid.NewGuid().ToString("N") + ".config");
        private readonly string _url;
        private readonly AppDomain _domain;
        private readonly IServiceHost _host;
        private readonly List<ChannelFactory<IBelriZoService>> _factories = new List<ChannelFactory<IBelriZoService>>();

        static BelriZoServiceTests()
        {
            // The container that MelveTec's database creation below needs, as the service's own start makes it.
            PleasantServiceApplication.Initialize();
        }

        public BelriZoServiceTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/BelriZoService";
            listener.Stop();

            var name = "belrizoservice_" + Guid.NewGuid().ToString("N");
            using (var admin = Database.Create("PostgreSQL", PostgreSQL + ";Pooling=false"))
                admin.CreateDatabase(name);

            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var config = XDocument.Load(Path.Combine(bin, "BelriZoService.config"));
            config.Root.Element("appSettings").Elements("add").Single(e => (string)e.Attribute("key") == "BaseAddress").SetAttributeValue("value", _url);
            config.Root.Element("connectionStrings").Element("add").SetAttributeValue("connectionString",
                Database.SetConnectionStringVariable(PostgreSQL, "Database", name) + ";Pooling=false");
            config.Root.Add(XDocument.Load(Path.Combine(bin, typeof(BelriZoServiceTests).Assembly.GetName().Name + ".dll.config")).Root.Element("runtime"));
            config.Save(_config);

            _domain = AppDomain.CreateDomain("BelriZoService " + name, null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = _config });
            _host = (IServiceHost)_domain.CreateInstanceAndUnwrap("Pleasant", typeof(WcfServiceHost).FullName);
            _host.Start();
        }

        public void Dispose()
        {
            foreach (var factory in _factories)
                factory.Abort();
            _host.Stop();
            File.Delete(_config);
        }

        private IBelriZoService SignIn(string userName, string password)
        {
            var binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportCredentialOnly);
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            var factory = new ChannelFactory<IBelriZoService>(binding, new EndpointAddress(_url));
            factory.Credentials.UserName.UserName = userName;
            factory.Credentials.UserName.Password = password;
            _factories.Add(factory);
            return factory.CreateChannel();
        }

        [Fact]
        public void A_fresh_database_gets_the_administrator_and_root_group_where_a_group_and_its_secret_are_filed()
        {
            var admin = SignIn("admin", "admin");
            var root = admin.GetDatabaseHierarchy();
            Assert.Equal("Pleasant Password Server", root.Name);
            Assert.Empty(root.Children);

            var groupId = admin.AddCredentialGroup(new SCredentialGroup { Name = "Servers", ParentId = root.Id });
            var credentialId = admin.AddCredential(new SCredential { Name = "Database", Username = "sa", Password = "s3cret", GroupId = groupId });

            var group = admin.GetDatabaseHierarchy().Children.Single();
            Assert.Equal(new { Id = groupId, Name = "Servers", ParentId = root.Id }, new { group.Id, group.Name, group.ParentId });
            var credential = group.Credentials.Single();
            Assert.Equal(new { Id = credentialId, Name = "Database", Username = "sa", GroupId = groupId }, new { credential.Id, credential.Name, credential.Username, credential.GroupId });
            Assert.Null(credential.Password);
            Assert.Equal("s3cret", admin.GetPassword(credentialId));
        }

        [Fact]
        public void Unregistered_the_21st_secret_is_refused_and_secrets_of_a_deleted_group_do_not_count()
        {
            var admin = SignIn("admin", "admin");
            var root = admin.GetDatabaseHierarchy();
            var groupId = admin.AddCredentialGroup(new SCredentialGroup { Name = "Old", ParentId = root.Id });
            admin.AddCredential(new SCredential { Name = "in old", Username = "u", Password = "p", GroupId = groupId });
            for (var i = 1; i < 20; i++)
                admin.AddCredential(new SCredential { Name = "secret " + i, Username = "u", Password = "p", GroupId = root.Id });

            var refused = Assert.Throws<FaultException<AccessDeniedFault>>(() =>
                admin.AddCredential(new SCredential { Name = "secret 21", Username = "u", Password = "p", GroupId = root.Id }));
            Assert.Contains("20 secret limit", refused.Detail.Message);

            admin.DeleteCredentialGroup(groupId);
            admin.AddCredential(new SCredential { Name = "secret 21", Username = "u", Password = "p", GroupId = root.Id });
            Assert.Equal(20, admin.GetDatabaseHierarchy().Credentials.Count);
        }

        [Fact]
        public void A_wrong_password_is_refused_before_the_call_runs_and_a_changed_login_password_replaces_the_old_one()
        {
            var admin = SignIn("admin", "admin");
            var rootId = admin.GetDatabaseHierarchy().Id;
            Assert.NotNull(Record.Exception(() => SignIn("admin", "wrong").AddCredentialGroup(new SCredentialGroup { Name = "Intruder", ParentId = rootId })));

            Assert.Throws<FaultException>(() => admin.ChangeLoginPasssword(new ChangePasswordArguments { OldPassword = "wrong", NewPassword = "n3w" }));
            Assert.True(admin.ChangeLoginPasssword(new ChangePasswordArguments { OldPassword = "admin", NewPassword = "n3w" }));

            Assert.Empty(SignIn("admin", "n3w").GetDatabaseHierarchy().Children);
            Assert.NotNull(Record.Exception(() => SignIn("admin", "admin").GetDatabaseHierarchy()));
        }
    }
}
