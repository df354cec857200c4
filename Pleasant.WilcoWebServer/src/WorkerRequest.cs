using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using Microsoft.Win32.SafeHandles;

namespace Pleasant.WilcoWebServer
{
    /// <summary>
    /// ASP.NET's view of one exchange: reads the request copied from the connection, collects the response and hands
    /// it back to the connection when ASP.NET flushes.
    /// </summary>
    internal class WorkerRequest : HttpWorkerRequest
    {
        private readonly Connection _connection;
        private readonly RequestData _request;
        private readonly string _path;
        private readonly string _query;
        private readonly List<string[]> _responseHeaders = new List<string[]>();
        private readonly MemoryStream _responseBody = new MemoryStream();
        private int _status = 200;
        private string _statusDescription = "OK";
        private bool _headersSent;

        public WorkerRequest(Connection connection)
        {
            _connection = connection;
            _request = connection.Request;
            var queryStart = _request.RawUrl.IndexOf('?');
            // Only the path is URL-decoded; the query is passed on raw. For example, "/a%20b?x=1"
            // gives path "/a b" and query "x=1".
            _path = HttpUtility.UrlDecode(queryStart < 0 ? _request.RawUrl : _request.RawUrl.Substring(0, queryStart));
            _query = queryStart < 0 ? "" : _request.RawUrl.Substring(queryStart + 1);
        }

        public override string GetUriPath() => _path;
        public override string GetQueryString() => _query;
        public override string GetRawUrl() => _request.RawUrl;
        public override string GetHttpVerbName() => _request.Verb;
        public override string GetHttpVersion() => _request.Version;
        public override string GetRemoteAddress() => _request.RemoteAddress;
        public override int GetRemotePort() => _request.RemotePort;
        public override string GetLocalAddress() => _request.LocalAddress;
        public override int GetLocalPort() => _request.LocalPort;
        /// <summary>
        /// Always true, because the host only listens on https.
        /// </summary>
        public override bool IsSecure() => true;
        /// <summary>
        /// Drops the port from the Host header, so "site:8443" gives "site". With no Host header,
        /// the local address is used.
        /// </summary>
        public override string GetServerName() => GetKnownRequestHeader(HeaderHost)?.Split(':')[0] ?? _request.LocalAddress;

        public override string GetAppPath() => HttpRuntime.AppDomainAppVirtualPath;
        public override string GetAppPathTranslated() => HttpRuntime.AppDomainAppPath;
        public override string GetFilePath() => _path;
        public override string GetFilePathTranslated() => MapPath(_path);
        /// <summary>
        /// Path info is empty, so the whole path counts as the file path.
        /// </summary>
        public override string GetPathInfo() => "";

        public override string MapPath(string virtualPath)
        {
            var appPath = GetAppPath();
            // The app path prefix is removed case-insensitively. With app path "/", "/a/b" becomes
            // "a/b".
            var relative = virtualPath.StartsWith(appPath, StringComparison.OrdinalIgnoreCase) ? virtualPath.Substring(appPath.Length) : virtualPath;
            return Path.Combine(HttpRuntime.AppDomainAppPath, relative.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Known headers are looked up by name, each lookup a linear scan of the request headers.
        /// </summary>
        public override string GetKnownRequestHeader(int index) => GetUnknownRequestHeader(GetKnownRequestHeaderName(index));

        public override string GetUnknownRequestHeader(string name)
        {
            foreach (var header in _request.Headers)
                if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase))
                    return header[1];
            return null;
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            // Headers that ASP.NET knows by index are left out, because it reads those through
            // GetKnownRequestHeader.
            return Array.FindAll(_request.Headers, header => GetKnownRequestHeaderIndex(header[0]) < 0);
        }

        public override byte[] GetPreloadedEntityBody() => _request.Body;
        /// <summary>
        /// Connection read the whole body already, so ASP.NET never asks for more.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded() => true;

        /// <summary>
        /// Only recorded here; the status goes out with the headers at the first flush.
        /// </summary>
        public override void SendStatus(int statusCode, string statusDescription)
        {
            _status = statusCode;
            _statusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            _responseHeaders.Add(new[] { name, value });
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _responseBody.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
                SendResponseFromStream(file, offset, length);
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            // ownsHandle is false, so disposing the stream leaves the handle open for ASP.NET.
            using (var file = new FileStream(new SafeFileHandle(handle, false), FileAccess.Read))
                SendResponseFromStream(file, offset, length);
        }

        private void SendResponseFromStream(Stream stream, long offset, long length)
        {
            // A negative length means read from offset to the end of the file.
            if (length < 0)
                length = stream.Length - offset;
            stream.Position = offset;
            // 81920 bytes keeps the buffer under the large object heap threshold.
            var buffer = new byte[81920];
            int read;
            // The cast is safe because Math.Min never exceeds the buffer size. Reading stops early
            // if the stream ends before length runs out.
            while (length > 0 && (read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, length))) > 0)
            {
                _responseBody.Write(buffer, 0, read);
                length -= read;
            }
        }

        public override bool HeadersSent() => _headersSent;

        public override void FlushResponse(bool finalFlush)
        {
            if (!_headersSent)
            {
                // Headers go out once, with the status as it stood at the first flush. Later
                // SendStatus calls have no effect.
                _connection.SendHeaders(_status, _statusDescription, _responseHeaders.ToArray());
                _headersSent = true;
            }
            if (_responseBody.Length > 0)
            {
                _connection.SendBody(_responseBody.ToArray());
                // The buffer is cleared after each send so later flushes do not resend data.
                _responseBody.SetLength(0);
            }
        }

        public override void EndOfRequest()
        {
            _connection.End();
        }
    }
}
