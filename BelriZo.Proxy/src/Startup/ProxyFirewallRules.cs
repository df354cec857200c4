/*
 * Static form of the firewall operations. It opens or closes the given TCP port for every Windows
 * Firewall profile, treats a COMException as a disabled firewall, and logs and rethrows anything
 * else.
 */
using System;
using Pleasant.Logging;
using Pleasant.Win32;
using System.Runtime.InteropServices;

namespace BelriZo.Proxy.Startup
{
    public static class ProxyFirewallRules
    {
        /// <summary>
        /// This is the same rule name that FirewallRules uses.
        /// </summary>
        private const string ApplicationName = "Example Vendor Password Server";

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public static void Open(int port)
        {
            Log.Info("Configuring firewall settings for proxy server.");
            try
            {
                Firewall.GloballyOpenPortAllProfiles(ApplicationName, port, FwProtocol.TCP);
            }
            catch (COMException)
            {
                Log.Info("Windows Firewall appears to be disabled. Continuing...");
            }
            catch (Exception)
            {
                Log.Error("Failed to open firewall port on proxy server start-up.");
                // throw; keeps the original stack trace for the caller.
                throw;
            }
        }

        public static void Close(int port)
        {
            Log.Info("Removing firewall rules for proxy server.");
            try
            {
                // Only port and protocol identify what is closed; no application name is passed.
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
