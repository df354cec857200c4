// Stand-in for System.DirectoryServices.Protocols (Mono's throws NotImplementedException from LdapConnection.Bind): the
// connection, its options and errors as 030 calls them, handed on to Mono's Novell.Directory.Ldap.
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Ldap = Novell.Directory.Ldap;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.DirectoryServices.Protocols
{
    /// <summary>Only a simple bind (Basic) is handed on; Negotiate and Kerberos (SSPI) have no Mono client.</summary>
    public enum AuthType
    {
        Basic = 1,
        Negotiate = 2,
        Kerberos = 9,
    }

    public delegate bool VerifyServerCertificateCallback(LdapConnection connection, X509Certificate certificate);

    public class LdapDirectoryIdentifier
    {
        public LdapDirectoryIdentifier(string server, int portNumber)
        {
            Servers = new[] { server };
            PortNumber = portNumber;
        }

        public string[] Servers { get; }

        public int PortNumber { get; }
    }

    public class LdapSessionOptions
    {
        internal LdapSessionOptions(string hostName)
        {
            HostName = hostName;
        }

        public string HostName { get; }

        public bool SecureSocketLayer { get; set; }

        /// <summary>Decides on the server's certificate; without it, a certificate with any chain or name error is refused.</summary>
        public VerifyServerCertificateCallback VerifyServerCertificate { get; set; }

        /// <summary>Kept for the caller; it only matters to Negotiate and Kerberos binds, which are refused.</summary>
        public bool Sealing { get; set; }

        public int ProtocolVersion { get; set; } = 2;
    }

    /// <summary>One connection to one server, opened at the first bind.</summary>
    public class LdapConnection : IDisposable
    {
        private readonly LdapDirectoryIdentifier _identifier;
        private Ldap.LdapConnection _ldap = new Ldap.LdapConnection();
        private TcpClient _server;

        public LdapConnection(LdapDirectoryIdentifier identifier)
        {
            _identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            SessionOptions = new LdapSessionOptions(identifier.Servers[0]);
        }

        public AuthType AuthType { get; set; } = AuthType.Negotiate;

        /// <summary>Kept for the caller: the connection is opened by Bind, and requests go out on it as bound.</summary>
        public bool AutoBind { get; set; } = true;

        public LdapSessionOptions SessionOptions { get; }

        /// <summary>A simple bind with the credential's user name (a DN, or what the server takes) and password.</summary>
        public void Bind(NetworkCredential newCredential)
        {
            if (_ldap == null) throw new ObjectDisposedException(GetType().Name);
            if (AuthType != AuthType.Basic)
                throw new LdapException(7, "The authentication method is not supported: " + AuthType + " (only Basic is)", null);
            Call(() =>
            {
                if (!_ldap.Connected)
                {
                    if (SessionOptions.SecureSocketLayer)
                        _ldap.Connect(IPAddress.Loopback.ToString(), OpenTls());
                    else
                        _ldap.Connect(_identifier.Servers[0], _identifier.PortNumber);
                }
                _ldap.Bind(SessionOptions.ProtocolVersion, newCredential?.UserName ?? "", newCredential?.Password ?? "");
            });
        }

        /// <summary>
        /// LDAPS: the TLS session with the server, its certificate checked by VerifyServerCertificate (or, without one,
        /// refused on any chain or name error), relayed to a loopback port that Novell's client then talks plain LDAP
        /// to (Mono's port of it opens TLS with no certificate check of the caller's own).
        /// </summary>
        private int OpenTls()
        {
            _server = new TcpClient(_identifier.Servers[0], _identifier.PortNumber);
            var tls = new SslStream(_server.GetStream(), false, (sender, certificate, chain, errors) =>
                SessionOptions.VerifyServerCertificate?.Invoke(this, certificate) ?? errors == SslPolicyErrors.None);
            tls.AuthenticateAsClient(_identifier.Servers[0]);
            var relay = new TcpListener(IPAddress.Loopback, 0);
            relay.Start();
            relay.AcceptTcpClientAsync().ContinueWith(async accepted =>
            {
                relay.Stop();
                using (var client = accepted.Result)
                using (_server)
                {
                    var plain = client.GetStream();
                    await Task.WhenAny(plain.CopyToAsync(tls), tls.CopyToAsync(plain));
                }
            });
            return ((IPEndPoint)relay.LocalEndpoint).Port;
        }

        /// <summary>
        /// Runs a search or a modify; a result other than success throws DirectoryOperationException with the response.
        /// </summary>
        public DirectoryResponse SendRequest(DirectoryRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (_ldap == null) throw new ObjectDisposedException(GetType().Name);
            var response = request.NewResponse();
            try
            {
                request.Send(_ldap, response);
            }
            catch (Ldap.LdapException e)
            {
                response.ResultCode = (ResultCode)e.ResultCode;
                response.ErrorMessage = string.IsNullOrEmpty(e.LdapErrorMessage) ? e.Message : e.LdapErrorMessage;
                throw new DirectoryOperationException(response, response.ErrorMessage);
            }
            return response;
        }

        public void Dispose()
        {
            if (_ldap == null) return;
            try
            {
                if (_ldap.Connected) _ldap.Disconnect();
            }
            catch (Exception)
            {
                // Mono's client may already be tearing the connection down (its reader thread shuts it down too, and
                // Disconnect then throws, e.g. NullReferenceException): a closed connection is all Dispose is for.
            }
            _server?.Close();
            _ldap = null;
        }

        private static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Ldap.LdapException e)
            {
                throw new LdapException(e.ResultCode, e.Message, e.LdapErrorMessage);
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is AuthenticationException)
            {
                // No connection (or its TLS handshake refused): the server counts as unavailable (81).
                throw new LdapException(81, "The LDAP server is unavailable. " + e.Message, null);
            }
        }
    }

    public class DirectoryException : Exception
    {
        public DirectoryException(string message) : base(message)
        {
        }
    }

    /// <summary>The server's result code and its own message (49 is a refused user name or password).</summary>
    public class LdapException : DirectoryException
    {
        public LdapException(int errorCode, string message, string serverErrorMessage) : base(message)
        {
            ErrorCode = errorCode;
            ServerErrorMessage = string.IsNullOrEmpty(serverErrorMessage) ? null : serverErrorMessage;
        }

        public int ErrorCode { get; }

        public string ServerErrorMessage { get; }
    }

    public class DirectoryOperationException : DirectoryException
    {
        public DirectoryOperationException(string message) : base(message)
        {
        }

        public DirectoryOperationException(DirectoryResponse response, string message) : base(message)
        {
            Response = response;
        }

        public DirectoryResponse Response { get; }
    }
}
