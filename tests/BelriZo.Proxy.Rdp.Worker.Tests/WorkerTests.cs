using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelriZo.Business;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Proxy.Rdp.Worker.Tests
{
    public class WorkerTests
    {
        private static readonly string PostgreSQL = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        [Fact]
        public void The_worker_the_server_starts_works_on_the_servers_database_and_listens_on_the_port_set_there()
        {
            // A new database, with the RDP proxy's address set to a free port on this machine.
            // The worker's modules are found in its own (entry) assembly, loaded here as in its process.
            typeof(Program).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new ServiceModuleLevel(), new ApplicationModuleLevel());
            var name = "belrizo_" + Guid.NewGuid().ToString("N");
            using (var admin = Database.Create("PostgreSQL", PostgreSQL + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
            var connection = Database.SetConnectionStringVariable(PostgreSQL, "Database", name) + ";Pooling=false";
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (BelriZoDatabase.Initialize(new ConnectionInfo("PostgreSQL", connection)))
            {
                DatabaseInitializer.Initialize(false, false, false, false);
                var settings = Service.Get<ISettingsBusinessLayer>();
                var userSettings = settings.ReadUserSettingsNoUser(null);
                userSettings.RdpProxyAddress = "127.0.0.1:" + port;
                settings.UpdateUserSettingsNoUser(null, userSettings);
            }

            // That database is the server's, and the worker is started as the server starts it (021's ProxyServerHost):
            // a process of its own, whose config names the tests' database.
            Database.AddInternalConnectionStringSettings(BelriZoDatabase.ConnectionName, "PostgreSQL", connection);
            using (var worker = Program.StartProcess(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelriZo.Proxy.Rdp.Worker.exe")))
            {
                try
                {
                    var watch = Stopwatch.StartNew();
                    while (true)
                    {
                        try
                        {
                            using (var client = new TcpClient("127.0.0.1", port))
                            {
                                // The RDP session itself is not built: the proxy closes the connection.
                                Assert.Equal(0, client.GetStream().Read(new byte[16], 0, 16));
                                return;
                            }
                        }
                        catch (SocketException) when (watch.Elapsed < TimeSpan.FromSeconds(90))
                        {
                            Thread.Sleep(500);
                        }
                    }
                }
                finally
                {
                    worker.Kill();
                }
            }
        }
    }
}
