using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using BelriZo.Business.Data;
using BelriZo.MultiTenantDemo.Data;
using BelriZo.MultiTenantDemo.TypeMapping;
using BelriZo.Proxy.Startup;
using MelveTec;
using Microsoft.Owin;
using Pleasant.DependencyInjection;
using Quartz;
using Quartz.Impl;
using Xunit;

namespace BelriZo.MultiTenantDemo.Tests
{
    public class DemoTests
    {
        public DemoTests()
        {
            DemoSetup.Start();
        }

        [Fact]
        public void UnregisteredTheDemoModuleRegistersNothing()
        {
            var typeMappings = new TypeMappingCollection();
            new MultiTenantModule().Build(typeMappings);
            Assert.Empty(typeMappings);
        }

        [Fact]
        public void CreateRedirectsToANewEightDigitTenantHost()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "https://create.passworddemo.example/", ""), new HttpResponse(TextWriter.Null));
            var context = new OwinContext(new OwinRequest { Scheme = "https", Host = "create.passworddemo.example" }, new OwinResponse());
            var next = false;

            new MultiTenantLiveDemoMiddlewareProvider().Build()(context, () => { next = true; return Task.CompletedTask; }).Wait();

            Assert.Matches(@"^https://\d{8}\.passworddemo\.example$", context.Response.Headers["Location"]);
            Assert.False(next);
        }

        [Fact]
        public void ATenantsDatabaseStartsOnFirstUseAndStaysItsEngine()
        {
            const string host = "87654321.passworddemo.example";
            Assert.False(File.Exists(DatabaseEngineService.PathFromHost(host)));

            var service = new DatabaseEngineService();
            service.Start(host);
            try
            {
                Assert.True(File.Exists(DatabaseEngineService.PathFromHost(host)));
                Assert.Same(service.DatabaseEngine, Service.Get<IDatabaseEngineRegistry>().DefaultEngine);
                using (var scope = new DataScope(RepoSource.New(service.DatabaseEngine)))
                {
                    Assert.True(scope.Repository.Linq<IUser>().Any(u => u.UserName == "admin"));
                }

                var again = new DatabaseEngineService();
                again.Start(host);
                Assert.Same(service.DatabaseEngine, again.DatabaseEngine);
            }
            finally
            {
                service.DatabaseEngine.Dispose();
            }
        }

        [Fact]
        public void ATenantExpiresAfterAMonthAndThePollerClosesItsProxy()
        {
            var businessLayer = new MultiTenantBusinessLayer(DemoSetup.Database);
            DemoSetup.AddTenant("old.passworddemo.example", 30000, TimeSpan.FromDays(32));
            DemoSetup.AddTenant("new.passworddemo.example", 30002, TimeSpan.FromDays(27));
            var verifier = new ExpiryVerifier(businessLayer);
            Assert.True(verifier.IsExpired("old.passworddemo.example"));
            Assert.False(verifier.IsExpired("new.passworddemo.example"));
            Assert.DoesNotContain(businessLayer.ReadNonExpiredMultiTenantInfo(), i => i.Host == "old.passworddemo.example");

            var proxies = new Queue<TenantProxy>(new[] { new TenantProxy(30000), new TenantProxy(30002) });
            var old = proxies.Peek();
            var scopeManager = new PortProxyScopeManager(new TenantProxyFactory(proxies));
            scopeManager.OpenProxy("old.passworddemo.example", new ProxyConfiguration());
            scopeManager.OpenProxy("new.passworddemo.example", new ProxyConfiguration());

            var poller = new ExpiryPoller(verifier, scopeManager);
            poller.Start();
            var trigger = new StdSchedulerFactory().GetScheduler().Result.GetTrigger(new TriggerKey("trigger")).Result;
            Assert.Equal(2, trigger.GetNextFireTimeUtc().Value.ToLocalTime().Hour);
            poller.Stop();
            poller.CloseExpiredProxies();

            Assert.True(old.Closed);
            Assert.Equal(new[] { 30002 }, scopeManager.GetPortsInUse());
        }

        [Fact]
        public void ANewTenantGetsFreePortsAndKeepsThem()
        {
            var businessLayer = new MultiTenantBusinessLayer(DemoSetup.Database);
            DemoSetup.AddTenant("expired.passworddemo.example", 10002, TimeSpan.FromDays(40));
            DemoSetup.AddTenant("held.passworddemo.example", 10004, TimeSpan.FromDays(1));
            var allocator = new PortAllocator(new PortProxyScopeManager(null), businessLayer);
            var creator = new ProxyCreator(new CreateProxyEndpointWrapper(), allocator, businessLayer);
            const string host = "12345678.passworddemo.example";

            int sshPort;
            using (var proxy = creator.Create(host, out sshPort))
            {
                Assert.Equal(10002, proxy.ListenPort);
                Assert.Equal(10003, sshPort);
            }
            var info = businessLayer.ReadMultiTenantInfo(host);
            Assert.Equal(new int?[] { 10002, 10003 }, new[] { info.Port, info.SshPort });
            Assert.Equal(host + ".db", info.DatabaseName);

            using (var proxy = creator.Create(host, out sshPort))
            {
                Assert.Equal(10002, proxy.ListenPort);
                Assert.Equal(10003, sshPort);
            }
            Assert.Equal(10006, allocator.GetAvailablePort());
        }

        private class TenantProxy : IPortProxy
        {
            public TenantProxy(int port)
            {
                Port = port;
                SshPort = port + 1;
            }

            public bool Closed { get; private set; }

            public IProxyServices ProxyServices => null;

            public int Port { get; }

            public int SshPort { get; }

            public bool Open(string host) => true;

            public void Close() => Closed = true;

            public void Dispose()
            {
            }
        }

        private class TenantProxyFactory : IPortProxyFactory
        {
            private readonly Queue<TenantProxy> _proxies;

            public TenantProxyFactory(Queue<TenantProxy> proxies)
            {
                _proxies = proxies;
            }

            public IPortProxy CreatePortProxy() => _proxies.Dequeue();
        }
    }
}
