// Stands in for FiddlerCore (not served here): a listening port and the proxying of each connection on it, with
// CONNECT tunnels (decrypted with the caller's certificates, or blind), upstream TLS and chaining to a gateway.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace Fiddler
{
    public class Proxy : IDisposable
    {
        private const SslProtocols Protocols = SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls;
        private TcpListener _listener;

        internal Proxy()
        {
        }

        public int ListenPort { get; private set; }

        internal void Start(int port, bool allowRemote)
        {
            _listener = new TcpListener(allowRemote ? IPAddress.Any : IPAddress.Loopback, port);
            _listener.Start();
            ListenPort = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "Proxy " + ListenPort }.Start();
        }

        /// <summary>This proxy never registers itself as the system proxy, so there is nothing to undo.</summary>
        public void Detach()
        {
        }

        /// <summary>Stops listening; connections already open run to their end.</summary>
        public void Dispose() => _listener?.Stop();

        private void AcceptLoop()
        {
            var listener = _listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            var local = (IPEndPoint)client.Client.LocalEndPoint;
            var remote = (IPEndPoint)client.Client.RemoteEndPoint;
            var pipe = new ClientPipe(local.Port, remote.Address.ToString());
            using (var conn = new Conn(client.GetStream()))
            {
                try
                {
                    while (HandleRequest(conn, pipe, null, 0))
                    {
                    }
                }
                catch (Exception e)
                {
                    FiddlerApplication.Log.LogString("Connection from " + pipe.RemoteAddress + " ended: " + e.Message);
                }
            }
            client.Close();
        }

        /// <summary>Handles one request from the client; true when the connection stays open for another.</summary>
        private static bool HandleRequest(Conn client, ClientPipe pipe, string tunnelHost, int tunnelPort)
        {
            var head = HttpWire.ReadHead(client);
            if (head == null) return false;
            var s = new Session(pipe, head, tunnelHost, tunnelPort);
            if (s.isTunnel)
            {
                HandleConnect(client, s);
                return false;
            }
            if (s.oRequest.headers.Has("Expect", "100-continue"))
            {
                var go = HttpWire.Latin1.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                client.Write(go, 0, go.Length);
                s.oRequest.headers.Remove("Expect");
            }
            s.ReadRequestBody(client);
            bool responseStarted = false;
            try
            {
                FiddlerApplication.RaiseBeforeRequest(s);
                if (s.BypassServer)
                {
                    WriteResponse(client, s, s.ClientKeepAlive);
                    return s.ClientKeepAlive;
                }
                return Forward(client, s, ref responseStarted);
            }
            catch (Exception e) when (!responseStarted)
            {
                ReturnError(client, s, "502 Bad Gateway", "The request to " + s.fullUrl + " failed: " + e.Message);
                return false;
            }
        }

        /// <summary>Sends the request upstream and the answer back, buffered for BeforeResponse when bBufferResponse.</summary>
        private static bool Forward(Conn client, Session s, ref bool responseStarted)
        {
            if (s.bBufferResponse && s.oRequest.headers["Accept-Encoding"] != null)
                s.oRequest.headers["Accept-Encoding"] = "gzip, deflate"; // what utilDecodeResponse can undo
            bool viaGateway;
            using (var server = Connect(s, s.isHTTPS, out viaGateway))
            {
                var request = s.oRequest.headers;
                request.Remove("Proxy-Connection");
                request["Connection"] = "close";
                if (s.RequestBody.Length > 0 || request["Content-Length"] != null)
                    request["Content-Length"] = s.RequestBody.Length.ToString();
                HttpWire.WriteHead(server, s.RequestMethod + " " + (viaGateway ? s.fullUrl : s.PathAndQuery) + " HTTP/1.1", request);
                server.Write(s.RequestBody, 0, s.RequestBody.Length);
                server.Flush();

                HTTPResponseHeaders h;
                while ((h = HttpWire.ReadResponseHead(server)).HTTPResponseCode == 100)
                {
                }
                bool hasBody = HttpWire.ResponseHasBody(s.RequestMethod, h.HTTPResponseCode);
                bool keepAlive = s.ClientKeepAlive && h.HTTPResponseCode != 101;
                if (s.bBufferResponse)
                {
                    var body = new MemoryStream();
                    if (hasBody) HttpWire.CopyBody(server, body, h, true, true);
                    s.SetResponse(h, body.ToArray());
                    FiddlerApplication.RaiseBeforeResponse(s);
                    WriteResponse(client, s, keepAlive);
                }
                else
                {
                    s.SetResponse(h, new byte[0]);
                    keepAlive &= !hasBody || HttpWire.IsChunked(h) || h["Content-Length"] != null;
                    h["Connection"] = keepAlive ? "keep-alive" : "close";
                    responseStarted = true;
                    HttpWire.WriteHead(client, "HTTP/1.1 " + h.HTTPResponseStatus, h);
                    if (hasBody) HttpWire.CopyBody(server, client, h, true, true);
                    client.Flush();
                    FiddlerApplication.RaiseBeforeResponse(s);
                }
                if (h.HTTPResponseCode == 101)
                    Pipe(client, server);
                return keepAlive;
            }
        }

        /// <summary>
        /// CONNECT: BeforeRequest may answer it locally, or flag it. "x-replywithtunnel" answers 200 in place of
        /// that local answer; with DecryptSSL (and no "x-no-decrypt") the tunnel's TLS ends here with the host's
        /// certificate from CertMaker.oCertProvider and its requests are handled one by one; otherwise the bytes
        /// pass untouched to the server.
        /// </summary>
        private static void HandleConnect(Conn client, Session s)
        {
            try
            {
                FiddlerApplication.RaiseBeforeRequest(s);
            }
            catch (Exception e)
            {
                ReturnError(client, s, "502 Bad Gateway", "The tunnel to " + s.hostname + " failed: " + e.Message);
                return;
            }
            if (s.BypassServer && s["x-replywithtunnel"] == null)
            {
                WriteResponse(client, s, false);
                return;
            }
            bool decrypt = (FiddlerApplication.Flags & FiddlerCoreStartupFlags.DecryptSSL) != 0 && s["x-no-decrypt"] == null;
            X509Certificate2 certificate = decrypt ? HostCertificate(s.hostname) : null;
            if (decrypt && certificate == null)
            {
                if (!FiddlerApplication.Prefs.GetBoolPref("fiddler.network.https.blindtunnelifcertunobtainable", true))
                {
                    ReturnError(client, s, "502 Bad Gateway", "No certificate could be made for " + s.hostname + ".");
                    return;
                }
                decrypt = false;
            }
            var established = HttpWire.Latin1.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n");
            if (decrypt)
            {
                client.Write(established, 0, established.Length);
                using (var tls = new SslStream(client, true))
                {
                    tls.AuthenticateAsServer(certificate, false, Protocols, false);
                    var inner = new Conn(tls);
                    while (HandleRequest(inner, s.oRequest.pipeClient, s.hostname, s.port))
                    {
                    }
                }
                return;
            }
            Stream server;
            try
            {
                server = Connect(s, false, out _);
            }
            catch (Exception e)
            {
                ReturnError(client, s, "502 Bad Gateway", "The tunnel to " + s.hostname + ":" + s.port + " failed: " + e.Message);
                return;
            }
            using (server)
            {
                client.Write(established, 0, established.Length);
                Pipe(client, server);
            }
        }

        private static X509Certificate2 HostCertificate(string host)
        {
            try
            {
                var certificate = CertMaker.oCertProvider?.GetCertificateForHost(host);
                if (certificate != null) return certificate;
            }
            catch (Exception e)
            {
                FiddlerApplication.Log.LogString("Certificate for " + host + " failed: " + e.Message);
            }
            FiddlerApplication.Notify("No certificate could be made for " + host + ".");
            return null;
        }

        /// <summary>
        /// Opens the way to the session's server ("x-overrideHost" host:port in place of its own), through the
        /// system's proxy when chaining (CONNECT for TLS and tunnels, else the absolute URL), then TLS when asked,
        /// checking the server's certificate unless "X-IgnoreCertErrors" is set.
        /// </summary>
        private static Conn Connect(Session s, bool tls, out bool viaGateway)
        {
            var host = s.hostname;
            var port = s.port;
            if (s["x-overrideHost"] != null)
                Session.SplitHostPort(s["x-overrideHost"], s.port, out host, out port);
            var target = new Uri((tls || s.isTunnel ? "https://" : "http://") + host + ":" + port + "/");
            var gateway = FiddlerApplication.Gateway;
            Uri via = gateway == null || gateway.IsBypassed(target) ? null : gateway.GetProxy(target);
            if (via == target) via = null;
            viaGateway = via != null && !(tls || s.isTunnel);

            var tcp = new TcpClient();
            tcp.Connect(via?.Host ?? host, via?.Port ?? port);
            var conn = new Conn(tcp.GetStream());
            if (via != null && !viaGateway)
            {
                var h = new HTTPHeaders();
                h["Host"] = host + ":" + port;
                HttpWire.WriteHead(conn, "CONNECT " + host + ":" + port + " HTTP/1.1", h);
                var answer = HttpWire.ReadResponseHead(conn);
                if (answer.HTTPResponseCode / 100 != 2)
                    throw new IOException("The gateway " + via.Authority + " refused the tunnel: " + answer.HTTPResponseStatus);
            }
            if (!tls) return conn;
            var ssl = new SslStream(conn, false, (sender, certificate, chain, errors) =>
                errors == SslPolicyErrors.None || s["X-IgnoreCertErrors"] != null);
            ssl.AuthenticateAsClient(host, null, Protocols, false);
            return new Conn(ssl);
        }

        private static void WriteResponse(Stream client, Session s, bool keepAlive)
        {
            var h = s.oResponse.headers;
            if (HttpWire.ResponseHasBody(s.RequestMethod, h.HTTPResponseCode) && !HttpWire.IsChunked(h))
                h["Content-Length"] = s.ResponseBody.Length.ToString();
            h["Connection"] = keepAlive ? "keep-alive" : "close";
            HttpWire.WriteHead(client, "HTTP/1.1 " + h.HTTPResponseStatus, h);
            client.Write(s.ResponseBody, 0, s.ResponseBody.Length);
            client.Flush();
        }

        /// <summary>Answers with the proxy's own error, after BeforeReturningError has seen it.</summary>
        private static void ReturnError(Stream client, Session s, string status, string text)
        {
            FiddlerApplication.Log.LogString(text);
            s.MakeError(status, text);
            try
            {
                FiddlerApplication.RaiseBeforeReturningError(s);
            }
            catch (Exception e)
            {
                FiddlerApplication.Log.LogString("BeforeReturningError failed: " + e.Message);
            }
            WriteResponse(client, s, false);
        }

        /// <summary>Copies bytes both ways until either side closes.</summary>
        private static void Pipe(Stream client, Stream server)
        {
            var back = new Thread(() => Copy(server, client)) { IsBackground = true };
            back.Start();
            Copy(client, server);
            back.Join(1000);
        }

        private static void Copy(Stream from, Stream to)
        {
            try
            {
                from.CopyTo(to);
            }
            catch (Exception)
            {
            }
            from.Dispose();
            to.Dispose();
        }
    }
}
