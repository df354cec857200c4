// Stands in for FiddlerCore (not served here): the engine's entry points, settings and certificate hook,
// written from what 021 BelriZoProxy and 045 BelriZoMultiTenantDemo call.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace Fiddler
{
    public delegate void SessionStateHandler(Session oSession);

    [Flags]
    public enum FiddlerCoreStartupFlags
    {
        /// <summary>Listens on all addresses instead of loopback only.</summary>
        AllowRemoteClients = 1,
        /// <summary>CONNECT tunnels are opened and their HTTPS requests handled like plain ones.</summary>
        DecryptSSL = 2,
        /// <summary>Requests go out through the system's proxy, where one is set.</summary>
        ChainToUpstreamGateway = 4,
        /// <summary>Accepted; this proxy never registers itself as the system proxy.</summary>
        MonitorAllConnections = 8,
        /// <summary>Accepted; loopback traffic is always handled.</summary>
        CaptureLocalhostTraffic = 16
    }

    public static class FiddlerApplication
    {
        internal static FiddlerCoreStartupFlags Flags;
        internal static IWebProxy Gateway;

        public static readonly Logger Log = new Logger();
        public static readonly Preferences Prefs = new Preferences();

        /// <summary>The listener opened by Startup; it stays set after Shutdown so that Detach and Dispose still work.</summary>
        public static Proxy oProxy { get; private set; }

        public static event SessionStateHandler BeforeRequest;
        public static event SessionStateHandler BeforeResponse;
        public static event SessionStateHandler BeforeReturningError;
        public static event EventHandler<NotificationEventArgs> OnNotification;

        /// <summary>
        /// Listens on the port (0 picks a free one) and proxies each connection on its own thread. Throws when the
        /// port can't be bound, after telling OnNotification.
        /// </summary>
        public static void Startup(int iListenPort, FiddlerCoreStartupFlags oFlags)
        {
            Flags = oFlags;
            Gateway = (oFlags & FiddlerCoreStartupFlags.ChainToUpstreamGateway) != 0 ? WebRequest.GetSystemWebProxy() : null;
            oProxy = new Proxy();
            try
            {
                oProxy.Start(iListenPort, (oFlags & FiddlerCoreStartupFlags.AllowRemoteClients) != 0);
            }
            catch (SocketException e)
            {
                OnNotification?.Invoke(null, new NotificationEventArgs("Unable to listen on port " + iListenPort + ": " + e.Message));
                throw;
            }
            Log.LogString("Listening on port " + oProxy.ListenPort);
        }

        /// <summary>
        /// Another listening port with the same handlers and flags as Startup's; null when the port can't be bound.
        /// Only the plain proxy form is offered: the HTTPS host name is not used.
        /// </summary>
        public static Proxy CreateProxyEndpoint(int iPort, bool bAllowRemote, string sHTTPSHostname)
        {
            var proxy = new Proxy();
            try
            {
                proxy.Start(iPort, bAllowRemote);
                return proxy;
            }
            catch (SocketException e)
            {
                Log.LogString("Unable to listen on port " + iPort + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Stops listening and drops the handlers, so that the next Startup runs with the ones its caller adds.
        /// </summary>
        public static void Shutdown()
        {
            oProxy?.Dispose();
            BeforeRequest = null;
            BeforeResponse = null;
            BeforeReturningError = null;
            OnNotification = null;
            Log.Clear();
        }

        internal static void RaiseBeforeRequest(Session s) => BeforeRequest?.Invoke(s);
        internal static void RaiseBeforeResponse(Session s) => BeforeResponse?.Invoke(s);
        internal static void RaiseBeforeReturningError(Session s) => BeforeReturningError?.Invoke(s);
        internal static void Notify(string text) => OnNotification?.Invoke(null, new NotificationEventArgs(text));
    }

    public class NotificationEventArgs : EventArgs
    {
        public NotificationEventArgs(string text) { NotifyString = text; }
        public string NotifyString { get; }
    }

    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(string text) { LogString = text; }
        public string LogString { get; }
    }

    public class Logger
    {
        public event EventHandler<LogEventArgs> OnLogString;

        internal void LogString(string text) => OnLogString?.Invoke(this, new LogEventArgs(text));
        internal void Clear() => OnLogString = null;
    }

    /// <summary>
    /// Named settings. Read here: "fiddler.network.https.blindtunnelifcertunobtainable" (default true: a host whose
    /// certificate can't be had is tunnelled undecrypted rather than refused).
    /// </summary>
    public class Preferences
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        public void SetBoolPref(string sPrefName, bool bValue)
        {
            lock (_bools) _bools[sPrefName] = bValue;
        }

        internal bool GetBoolPref(string name, bool defaultValue)
        {
            lock (_bools) return _bools.TryGetValue(name, out var value) ? value : defaultValue;
        }
    }

    public static class CONFIG
    {
        /// <summary>False: each client connection is closed after one response.</summary>
        public static bool bReuseClientSockets = true;
        /// <summary>Kept for callers; server connections are never pooled here, each request opens its own.</summary>
        public static bool bReuseServerSockets = true;
    }

    public static class CertMaker
    {
        /// <summary>Makes the certificates shown to clients of decrypted tunnels; the caller supplies it.</summary>
        public static ICertificateProvider3 oCertProvider;
    }

    /// <summary>
    /// The certificates for HTTPS interception, implemented by the caller (021's BCCertMaker).
    /// </summary>
    public interface ICertificateProvider3
    {
        /// <summary>Makes (and keeps) the root certificate unless one exists; true when a root is there afterwards.</summary>
        bool CreateRootCertificate();

        /// <summary>
        /// A certificate for the host name, signed by the root and holding its private key (the proxy uses it as a
        /// TLS server certificate); null when none can be made. Called for each decrypted CONNECT, so cache per host.
        /// </summary>
        X509Certificate2 GetCertificateForHost(string sHostname);
    }
}
