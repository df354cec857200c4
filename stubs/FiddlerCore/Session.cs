// Stands in for FiddlerCore (not served here): one request and its response as the handlers see and change them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Fiddler
{
    /// <summary>The client's connection: the local port it reached (which listener) and its address.</summary>
    public class ClientPipe
    {
        internal ClientPipe(int localPort, string remoteAddress)
        {
            LocalPort = localPort;
            RemoteAddress = remoteAddress;
        }

        public int LocalPort { get; }
        internal string RemoteAddress { get; }
    }

    public class ClientChatter
    {
        internal ClientChatter(ClientPipe pipe) { pipeClient = pipe; }

        public HTTPHeaders headers { get; } = new HTTPHeaders();
        public ClientPipe pipeClient { get; }
    }

    public class ServerChatter
    {
        /// <summary>Null until the server answered or utilCreateResponseAndBypassServer was called.</summary>
        public HTTPResponseHeaders headers { get; set; }
    }

    public class Session
    {
        private readonly Dictionary<string, string> _flags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private byte[] _responseBody = new byte[0];
        private string _path;

        /// <summary>
        /// Reads the request line and headers: an absolute URL (proxy form), CONNECT host:port, or a path whose host
        /// comes from the Host header or, inside a decrypted tunnel, from the tunnel.
        /// </summary>
        internal Session(ClientPipe pipe, List<string> head, string tunnelHost, int tunnelPort)
        {
            oRequest = new ClientChatter(pipe);
            HttpWire.ParseHeaders(head, oRequest.headers);
            var parts = head[0].Split(' ');
            RequestMethod = parts[0];
            var target = parts.Length > 1 ? parts[1] : "/";
            clientIP = pipe.RemoteAddress;
            var connection = oRequest.headers["Connection"] ?? oRequest.headers["Proxy-Connection"] ?? "";
            ClientKeepAlive = CONFIG.bReuseClientSockets && (parts.Length > 2 && parts[2] == "HTTP/1.0"
                ? connection.IndexOf("keep-alive", StringComparison.OrdinalIgnoreCase) >= 0
                : connection.IndexOf("close", StringComparison.OrdinalIgnoreCase) < 0);
            if (HTTPMethodIs("CONNECT"))
            {
                isTunnel = true;
                SetAuthority(target, 443);
                _path = "/";
            }
            else if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                SetUrl(target);
            else
            {
                isHTTPS = tunnelHost != null;
                SetAuthority(oRequest.headers["Host"] ?? tunnelHost + ":" + tunnelPort, isHTTPS ? 443 : 80);
                _path = target;
            }
        }

        public ClientChatter oRequest { get; }
        public ServerChatter oResponse { get; } = new ServerChatter();
        public HTTPHeaders RequestHeaders => oRequest.headers;

        public string RequestMethod { get; set; }
        public string hostname { get; private set; }
        public int port { get; private set; }
        public bool isHTTPS { get; private set; }
        /// <summary>True for a CONNECT request.</summary>
        public bool isTunnel { get; }
        public string clientIP { get; }
        public object Tag { get; set; }
        /// <summary>When true the response is read whole and BeforeResponse may change it before the client gets it.</summary>
        public bool bBufferResponse { get; set; }

        public byte[] RequestBody { get; private set; } = new byte[0];

        public byte[] ResponseBody
        {
            get { return _responseBody; }
            set
            {
                _responseBody = value ?? new byte[0];
                if (oResponse.headers != null) SetLength(oResponse.headers, _responseBody);
            }
        }

        internal bool ClientKeepAlive { get; }
        internal bool BypassServer { get; private set; }
        internal string PathAndQuery => _path;

        /// <summary>Flags read by the proxy ("x-overrideHost", "x-no-decrypt", "x-replywithtunnel", "X-IgnoreCertErrors"); null when unset.</summary>
        public string this[string flag]
        {
            get { return _flags.TryGetValue(flag, out var value) ? value : null; }
            set
            {
                if (value == null) _flags.Remove(flag);
                else _flags[flag] = value;
            }
        }

        /// <summary>Setting it retargets the request (scheme, host, port, path) and its Host header.</summary>
        public string fullUrl
        {
            get
            {
                var defaultPort = isHTTPS ? 443 : 80;
                return (isHTTPS ? "https://" : "http://") + hostname + (port == defaultPort ? "" : ":" + port) + _path;
            }
            set
            {
                SetUrl(value);
                if (oRequest.headers["Host"] != null)
                    oRequest.headers["Host"] = hostname + (port == (isHTTPS ? 443 : 80) ? "" : ":" + port);
            }
        }

        public bool HTTPMethodIs(string method) => string.Equals(RequestMethod, method, StringComparison.OrdinalIgnoreCase);

        public bool HostnameIs(string name) => string.Equals(hostname, name, StringComparison.OrdinalIgnoreCase);

        public string GetRequestBodyAsString() => CharsetOf(oRequest.headers).GetString(RequestBody);

        public string GetResponseBodyAsString() =>
            oResponse.headers == null ? "" : CharsetOf(oResponse.headers).GetString(_responseBody);

        public void utilSetRequestBody(string body)
        {
            oRequest.headers.Remove("Content-Encoding");
            RequestBody = CharsetOf(oRequest.headers).GetBytes(body);
            SetLength(oRequest.headers, RequestBody);
        }

        /// <summary>The new body is plain text: any content or transfer encoding is dropped.</summary>
        public void utilSetResponseBody(string body)
        {
            oResponse.headers.Remove("Content-Encoding");
            ResponseBody = CharsetOf(oResponse.headers).GetBytes(body);
        }

        /// <summary>Removes chunked framing and gzip or deflate compression from the buffered response.</summary>
        public void utilDecodeResponse()
        {
            // This stub returns nothing and lets a failed gzip or deflate read throw;
            // FiddlerCore's utilDecodeResponse returns a bool and reports a decoding failure
            // through it instead of throwing.
            var h = oResponse.headers;
            if (h == null) return;
            if (HttpWire.IsChunked(h))
                _responseBody = HttpWire.Dechunk(_responseBody);
            var encoding = (h["Content-Encoding"] ?? "").Trim().ToLowerInvariant();
            if (encoding == "gzip" || encoding == "deflate")
            {
                h.Remove("Content-Encoding");
                _responseBody = Inflate(_responseBody, encoding == "gzip");
            }
            SetLength(h, _responseBody);
        }

        /// <summary>Position of the text in the request body, or -1 (also for empty text).</summary>
        public int utilFindInRequest(string text, bool caseSensitive)
        {
            if (string.IsNullOrEmpty(text)) return -1;
            return GetRequestBodyAsString().IndexOf(text, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Gives the session an empty "200 OK" answer for the handler to fill; the server is not contacted.</summary>
        public void utilCreateResponseAndBypassServer()
        {
            oResponse.headers = new HTTPResponseHeaders { HTTPResponseCode = 200, HTTPResponseStatus = "200 OK" };
            _responseBody = new byte[0];
            BypassServer = true;
        }

        internal void ReadRequestBody(Conn client)
        {
            var h = oRequest.headers;
            if (!HttpWire.IsChunked(h) && h["Content-Length"] == null) return;
            var body = new MemoryStream();
            HttpWire.CopyBody(client, body, h, false, false);
            RequestBody = body.ToArray();
            SetLength(h, RequestBody);
        }

        internal void SetResponse(HTTPResponseHeaders headers, byte[] body)
        {
            oResponse.headers = headers;
            _responseBody = body;
        }

        internal void MakeError(string status, string text)
        {
            var h = new HTTPResponseHeaders { HTTPResponseCode = int.Parse(status.Split(' ')[0]), HTTPResponseStatus = status };
            h["Content-Type"] = "text/html; charset=utf-8";
            SetResponse(h, Encoding.UTF8.GetBytes("<html><body>Fiddler proxy: " + System.Net.WebUtility.HtmlEncode(text) + "</body></html>"));
        }

        private void SetUrl(string url)
        {
            int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd < 0) throw new ArgumentException("Not an absolute URL: " + url);
            isHTTPS = url.Substring(0, schemeEnd).Equals("https", StringComparison.OrdinalIgnoreCase);
            var rest = url.Substring(schemeEnd + 3);
            int pathStart = rest.IndexOfAny(new[] { '/', '?' });
            _path = pathStart < 0 ? "/" : rest.Substring(pathStart);
            if (_path[0] == '?') _path = "/" + _path;
            SetAuthority(pathStart < 0 ? rest : rest.Substring(0, pathStart), isHTTPS ? 443 : 80);
        }

        private void SetAuthority(string authority, int defaultPort)
        {
            SplitHostPort(authority, defaultPort, out var host, out var p);
            hostname = host;
            port = p;
        }

        internal static void SplitHostPort(string authority, int defaultPort, out string host, out int port)
        {
            int colon = authority.LastIndexOf(':');
            if (colon > 0 && authority.IndexOf(']') < colon && int.TryParse(authority.Substring(colon + 1), out port))
                host = authority.Substring(0, colon);
            else
            {
                host = authority;
                port = defaultPort;
            }
        }

        private static void SetLength(HTTPHeaders h, byte[] body)
        {
            h.Remove("Transfer-Encoding");
            h["Content-Length"] = body.Length.ToString();
        }

        private static Encoding CharsetOf(HTTPHeaders h)
        {
            var type = h["Content-Type"] ?? "";
            int at = type.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
            if (at >= 0)
            {
                try
                {
                    return Encoding.GetEncoding(type.Substring(at + 8).Split(';')[0].Trim().Trim('"'));
                }
                catch (ArgumentException)
                {
                }
            }
            return new UTF8Encoding(false);
        }

        private static byte[] Inflate(byte[] body, bool gzip)
        {
            int skip = !gzip && body.Length > 2 && (body[0] & 0x0F) == 8 && (body[0] * 256 + body[1]) % 31 == 0 ? 2 : 0;
            var input = new MemoryStream(body, skip, body.Length - skip);
            var output = new MemoryStream();
            using (Stream z = gzip ? (Stream)new GZipStream(input, CompressionMode.Decompress) : new DeflateStream(input, CompressionMode.Decompress))
                z.CopyTo(output);
            return output.ToArray();
        }
    }
}
