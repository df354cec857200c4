using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Pleasant.DependencyInjection;
using Pleasant.Logging;

namespace BelriZo.Proxy.Ssh
{
    /// <summary>
    /// Accepts connections on the configured port, each run as its own SshSession.
    /// </summary>
    public class SshListener : IDisposable
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IProxySshConfiguration _configuration;
        private readonly List<SshSession> _sessions = new List<SshSession>();
        private TcpListener _listener;

        public event SshSessionEventHandler SessionStarted;
        public event SshSessionEventHandler SessionClosed;
        public event SshSessionEventHandler SessionInfoChanged;

        /// <param name="host">The host name the connections are made to (the multi-tenant demo's tenant); null for the one server.</param>
        public SshListener(IProxySshConfiguration configuration, string host)
        {
            _configuration = configuration;
            Host = host;
        }

        public string Host { get; }

        public void Start()
        {
            // Binds on all interfaces; if the port is already taken, Start throws.
            _listener = new TcpListener(IPAddress.Any, _configuration.ServerPort);
            _listener.Start();
            // A background thread, so it never keeps the process alive; it gets its own listener
            // so that it keeps the one it was started with.
            new Thread(Accept) { IsBackground = true, Name = "SSH proxy" }.Start(_listener);
        }

        private void Accept(object listener)
        {
            var factory = Service.Get<SshSessionFactory>();
            while (true)
            {
                Socket socket;
                try
                {
                    // Blocks until a client connects.
                    socket = ((TcpListener)listener).AcceptSocket();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    // Stopping the listener makes the blocking accept throw, and that is how this
                    // loop ends.
                    return;
                }
                var session = factory.Create(socket, _configuration);
                // Forwarded so that subscribers need only the listener's event, not each
                // session's.
                session.SessionInfoChanged += s => SessionInfoChanged?.Invoke(s);
                lock (_sessions) _sessions.Add(session);
                SessionStarted?.Invoke(session);
                // Not awaited, so the loop goes straight back to accepting while sessions run.
                session.RunAsync().ContinueWith(run =>
                {
                    if (run.IsFaulted) Log.Warn("SSH proxy session from " + session.ClientAddress + " ended with an error.", run.Exception.GetBaseException());
                    // Runs whether the session faulted or not, so a session is never left in the
                    // list after it ends.
                    lock (_sessions) _sessions.Remove(session);
                    SessionClosed?.Invoke(session);
                });
            }
        }

        public void Dispose()
        {
            _listener?.Stop();
            lock (_sessions)
            {
                // A copy, as ending sessions remove themselves from the list; Close only starts
                // the close, so the lock is not held while sessions finish.
                foreach (var session in _sessions.ToArray()) session.Close();
            }
        }
    }
}
