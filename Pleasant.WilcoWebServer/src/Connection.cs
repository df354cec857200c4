using System;
using System.IO;
using System.Net;

namespace Pleasant.WilcoWebServer
{
    /// <summary>
    /// One HTTP exchange of the host's listener, called from the site's domain: the request as read, and the
    /// response as ASP.NET writes it.
    /// </summary>
    public class Connection : MarshalByRefObject
    {
        private readonly HttpListenerContext _context;

        public Connection(HttpListenerContext context)
        {
            _context = context;
            var request = context.Request;
            // Headers are copied into plain string pairs so that RequestData can be serialized
            // into the site's domain.
            var headers = new string[request.Headers.Count][];
            for (var i = 0; i < headers.Length; i++)
                headers[i] = new[] { request.Headers.GetKey(i), request.Headers.Get(i) };

            // The whole body is read into memory before ASP.NET runs, so a large upload is held in
            // full.
            var body = new MemoryStream();
            if (request.HasEntityBody)
                request.InputStream.CopyTo(body);

            Request = new RequestData
            {
                Verb = request.HttpMethod,
                RawUrl = request.RawUrl,
                Version = "HTTP/" + request.ProtocolVersion,
                Headers = headers,
                Body = body.ToArray(),
                LocalAddress = request.LocalEndPoint.Address.ToString(),
                LocalPort = request.LocalEndPoint.Port,
                RemoteAddress = request.RemoteEndPoint.Address.ToString(),
                RemotePort = request.RemoteEndPoint.Port
            };
        }

        public RequestData Request { get; }

        public void SendHeaders(int status, string description, string[][] headers)
        {
            var response = _context.Response;
            response.StatusCode = status;
            response.StatusDescription = description;
            foreach (var header in headers)
            {
                // HttpListener rejects these three as plain headers, so each one is mapped onto
                // its response property. long.Parse throws on a malformed length.
                if (string.Equals(header[0], "Content-Length", StringComparison.OrdinalIgnoreCase))
                    response.ContentLength64 = long.Parse(header[1]);
                else if (string.Equals(header[0], "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                    response.SendChunked = true;
                else if (string.Equals(header[0], "Connection", StringComparison.OrdinalIgnoreCase))
                    response.KeepAlive = !string.Equals(header[1], "close", StringComparison.OrdinalIgnoreCase);
                else
                    response.AppendHeader(header[0], header[1]);
            }
        }

        public void SendBody(byte[] data)
        {
            _context.Response.OutputStream.Write(data, 0, data.Length);
        }

        public void End()
        {
            _context.Response.Close();
        }

        public void Fail()
        {
            // Errors are swallowed because the response may already be closed or have sent its
            // headers, and setting the status then throws.
            try
            {
                _context.Response.StatusCode = 500;
                _context.Response.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// The request line, headers and body of one exchange, copied into the site's domain.
    /// </summary>
    [Serializable]
    public class RequestData
    {
        public string Verb;
        public string RawUrl;
        public string Version;
        public string[][] Headers;
        public byte[] Body;
        public string LocalAddress;
        public int LocalPort;
        public string RemoteAddress;
        public int RemotePort;
    }
}
