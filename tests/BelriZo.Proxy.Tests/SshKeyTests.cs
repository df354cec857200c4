using BelriZo.Business;
using BelriZo.Proxy.Startup;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Proxy.Tests
{
    public class SshKeyTests : IClassFixture<ProxyFixture>
    {
        [Fact]
        public void The_proxy_services_hold_the_key_the_ssh_proxys_first_start_made()
        {
            var host = Service.Get<IProxyServerHost>();
            var settings = Service.Get<ISettingsBusinessLayer>();
            var userSettings = settings.ReadUserSettingsNoUser(null);
            Assert.True(string.IsNullOrEmpty(host.ProxyServices.SshConfiguration.ServerKey));
            userSettings.SshProxyPort = ProxyFixture.FreePort();
            settings.UpdateUserSettingsNoUser(null, userSettings);

            host.Start(ProxyType.Ssh);
            try
            {
                // The proxies page shows the fingerprint of the proxy services' SSH key.
                var key = settings.ReadUserSettingsNoUser(null).SshServerKey;
                Assert.StartsWith("-----BEGIN RSA PRIVATE KEY-----", key);
                Assert.Equal(key, host.ProxyServices.SshConfiguration.ServerKey);
            }
            finally
            {
                host.Stop(ProxyType.Ssh);
            }
        }
    }
}
