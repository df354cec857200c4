/*
 * Opens and closes a TCP port in the Windows Firewall for every profile, using the proxy
 * configuration's port unless one is given. A COMException is taken to mean the firewall is
 * disabled and is logged and ignored. Any other exception is logged and rethrown.
 */
using System;
using Pleasant.Logging;
using Pleasant.Win32;
using System.Runtime.InteropServices;

namespace BelriZo.Proxy.Startup
{
    public class FirewallRules : IFirewallRules
    {
        private const string ApplicationName = "Example Vendor Password Server";

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IProxyConfiguration _proxyConfiguration;

        public FirewallRules(IProxyConfiguration proxyConfiguration)
        {
            _proxyConfiguration = proxyConfiguration;
        }

        public void Open()
        {
            // The port is read when this is called, so a Port changed on the configuration after
            // construction is the one used.
            Open(_proxyConfiguration.Port);
        }

        public void Close()
        {
            Close(_proxyConfiguration.Port);
        }

        public void Open(int port)
        {
            Log.Info("Configuring firewall settings for proxy server.");
            try
            {
                // The rule is named with ApplicationName, but Close passes only port and protocol.
                Firewall.GloballyOpenPortAllProfiles(ApplicationName, port, FwProtocol.TCP);
            }
            catch (COMException)
            {
                Log.Info("Windows Firewall appears to be disabled. Continuing...");
            }
            catch (Exception)
            {
                Log.Error("Failed to open firewall port on proxy server start-up.");
                // throw; rethrows the original exception with its stack trace intact.
                throw;
            }
        }

        public void Close(int port)
        {
            Log.Info("Removing firewall rules for proxy server.");
            try
            {
                Firewall.GloballyClosePortAllProfiles(port, FwProtocol.TCP);
            }
            catch (COMException)
            {
                Log.Info("Windows Firewall appears to be disabled. Continuing...");
            }
            catch (Exception exception)
            {
                Log.Error("Failed to close firewall ports on SSO server shut-down. Exception: ", exception);
                throw;
            }
        }
    }
}
