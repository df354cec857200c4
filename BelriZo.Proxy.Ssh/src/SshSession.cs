using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Business.SessionRecording;
using Microsoft.DevTunnels.Ssh;
using Microsoft.DevTunnels.Ssh.Events;
using Pleasant.Extensions;
using Pleasant.Logging;

namespace BelriZo.Proxy.Ssh
{
    public delegate void SshSessionEventHandler(SshSession sender);

    /// <summary>
    /// One connection to the SSH proxy. The user logs in as "user:session id" with their own password: the
    /// proxy verifies them, reads the entry whose proxy identifier is the session id (which they must be
    /// allowed to use through the proxy), logs in to the entry's host (its URL, host[:port]) with the stored
    /// user name and password, and relays the session, recording what the host sends while SSH recording is
    /// on. As "user:playback:record id" the user is shown a recorded session instead.
    /// </summary>
    public class SshSession
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        private static readonly TraceSource Trace = new TraceSource("BelriZo.Proxy.Ssh");

        private readonly IBelriZoBusinessLayer _businessLayer;
        private readonly ISettingsBusinessLayer _settingsBusinessLayer;
        private readonly ISessionRecordingBusinessLayer _recordingBusinessLayer;
        private readonly ISshProxyOperationContextProvider _contextProvider;
        private readonly SshProxySignInManager _signInManager;
        private readonly Socket _socket;
        private readonly IProxySshConfiguration _config;
        private SshServerSession _session;
        private SshClientSession _hostSession;
        private ClaimsPrincipal _user;
        private Guid? _recordId;

        public SshSession(IBelriZoBusinessLayer businessLayer, ISettingsBusinessLayer settingsBusinessLayer, ISessionRecordingBusinessLayer recordingBusinessLayer, ISshProxyOperationContextProvider contextProvider, SshProxySignInManager signInManager, Socket socket, IProxySshConfiguration config)
        {
            _businessLayer = businessLayer;
            _settingsBusinessLayer = settingsBusinessLayer;
            _recordingBusinessLayer = recordingBusinessLayer;
            _contextProvider = contextProvider;
            _signInManager = signInManager;
            _socket = socket;
            _config = config;
            ClientAddress = ((IPEndPoint)socket.RemoteEndPoint).Address.ToString();
        }

        public string ClientAddress { get; }

        /// <summary>
        /// What the user asked for; set once they have signed in.
        /// </summary>
        public SshSessionInfo SessionInfo { get; private set; }

        public event SshSessionEventHandler SessionInfoChanged;

        /// <summary>
        /// Runs until either side closes the connection.
        /// </summary>
        public async Task RunAsync()
        {
            var closed = new TaskCompletionSource<bool>();
            using (_session = new SshServerSession(new SshSessionConfiguration(), Trace))
            {
                _session.Credentials = new SshServerCredentials(SshHelpers.LoadServerKey(_config.ServerKey));
                _session.Authenticating += (sender, e) =>
                {
                    if (e.AuthenticationType == SshAuthenticationType.ClientPassword)
                    {
                        e.AuthenticationTask = SignInAsync(e.Username, e.Password);
                    }
                };
                _session.Closed += (sender, e) => closed.TrySetResult(true);
                try
                {
                    await _session.ConnectAsync(new NetworkStream(_socket, true), CancellationToken.None);
                    await closed.Task;
                }
                finally
                {
                    _hostSession?.Dispose();
                    if (_recordId != null)
                    {
                        Run(context => _recordingBusinessLayer.CloseSession(context, _recordId.Value));
                    }
                }
            }
        }

        public void Close()
        {
            _session?.CloseAsync(SshDisconnectReason.ByApplication, "The SSH proxy stopped.");
        }

        /// <summary>
        /// Signs the user in and, before the login is answered, connects to the entry's host or loads the
        /// recording, so the user's first channel finds it ready. Null refuses the login.
        /// </summary>
        private async Task<ClaimsPrincipal> SignInAsync(string rawUserName, string password)
        {
            try
            {
                var info = SshSessionInfo.Parse(rawUserName);
                if (info == null)
                {
                    Log.WarnFormat("SSH proxy: login name \"{0}\" from {1} is not user:session or user:playback:session.", rawUserName, ClientAddress);
                    return null;
                }
                string result;
                ClaimsIdentity identity;
                // The sign-in is audited with the client's address as an SSH proxy session.
                using (_contextProvider.GetAnonymousContext(ClientAddress))
                {
                    result = _signInManager.VerifyProxyUser(info.Username, password, out identity);
                }
                if (result != "Success")
                {
                    Log.WarnFormat("SSH proxy: sign-in of {0} from {1} refused ({2}).", info.Username, ClientAddress, result);
                    return null;
                }
                _user = identity.ToPrincipal();
                SessionInfo = info;
                SessionInfoChanged?.Invoke(this);

                if (info.SessionType == SshSessionType.SshPlayback)
                {
                    var recording = Run(context => _recordingBusinessLayer.GetRecordedSessionStream(context, Guid.Parse(info.SessionIdentifier)));
                    _session.ChannelOpening += (sender, e) => e.Channel.Request += (s, request) =>
                    {
                        request.IsAuthorized = true;
                        if (request.RequestType == "shell") Task.Run(() => PlayBackAsync(e.Channel, recording));
                    };
                }
                else
                {
                    var credential = Run(context => _businessLayer.ReadUniqueCredentialForSso(context, info.SessionIdentifier));
                    await ConnectToHostAsync(credential);
                }
                return _user;
            }
            catch (Exception ex)
            {
                Log.Warn("SSH proxy: the session from " + ClientAddress + " could not be opened.", ex);
                return null;
            }
        }

        private async Task ConnectToHostAsync(ProxyCredentialData credential)
        {
            var url = credential.Url ?? string.Empty;
            var host = new Uri(url.Contains("://") ? url : "ssh://" + url);
            var tcp = new TcpClient();
            await tcp.ConnectAsync(host.Host, host.Port == -1 ? 22 : host.Port);
            _hostSession = new SshClientSession(new SshSessionConfiguration(), Trace);
            // Any host key is taken, as the RDP proxy takes any certificate of its target.
            _hostSession.Authenticating += (sender, e) => e.AuthenticationTask = Task.FromResult(new ClaimsPrincipal());
            await _hostSession.ConnectAsync(tcp.GetStream(), CancellationToken.None);
            if (!await _hostSession.AuthenticateAsync(new SshClientCredentials(credential.Username, credential.Password), CancellationToken.None))
            {
                throw new InvalidOperationException("The host " + host.Host + " refused the entry's user name and password.");
            }

            if (Run(context => _settingsBusinessLayer.ReadUserSettingsNoUser(context)).EnableSshRecording)
            {
                _recordId = Run(context => _recordingBusinessLayer.OpenSession(context, ProxySessionType.SSH, credential.CredentialId));
                _hostSession.ChannelOpening += (sender, e) => e.Channel.DataReceived += (s, data) =>
                {
                    var bytes = data.ToArray();
                    Run(context => _recordingBusinessLayer.RecordData(context, _recordId.Value, bytes));
                };
            }
            _ = _session.PipeAsync(_hostSession);
        }

        private async Task PlayBackAsync(SshChannel channel, IRecordedSessionStream recording)
        {
            using (recording.SessionStream)
            {
                var time = 0;
                IProxySessionPacket packet;
                while ((packet = recording.GetNextPacket()) != null)
                {
                    await Task.Delay(Math.Max(0, packet.TimeStamp - time));
                    time = packet.TimeStamp;
                    await channel.SendAsync(Microsoft.DevTunnels.Ssh.Buffer.From(packet.DataBytes), CancellationToken.None);
                }
            }
            await channel.CloseAsync(CancellationToken.None);
        }

        /// <summary>
        /// A business layer call as the signed-in user, audited as an SSH proxy session from the client's address.
        /// </summary>
        private T Run<T>(Func<BelriZoDataContext, T> call)
        {
            using (var context = _contextProvider.GetContext(_user, ClientAddress))
            {
                return call(context.ToDataContext());
            }
        }

        private void Run(Action<BelriZoDataContext> call)
        {
            Run<object>(context => { call(context); return null; });
        }
    }
}
