// Stands in for FiddlerCore (not served here): HTTP headers as the handlers see them, and reading and writing
// HTTP/1.1 messages on a connection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Fiddler
{
    public class HTTPHeaderItem
    {
        public HTTPHeaderItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>Headers in their order; names compare without regard to case.</summary>
    public class HTTPHeaders : IEnumerable<HTTPHeaderItem>
    {
        private readonly List<HTTPHeaderItem> _items = new List<HTTPHeaderItem>();

        /// <summary>The first header of that name, or null. Setting replaces it (and drops others of that name) or adds it.</summary>
        public string this[string name]
        {
            get { return Find(name)?.Value; }
            set
            {
                var item = Find(name);
                if (item == null)
                {
                    Add(name, value);
                    return;
                }
                _items.RemoveAll(i => i != item && Is(i, name));
                item.Value = value;
            }
        }

        public void Add(string name, string value) => _items.Add(new HTTPHeaderItem(name, value));

        public void Remove(string name) => _items.RemoveAll(i => Is(i, name));

        public IEnumerator<HTTPHeaderItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal bool Has(string name, string token) =>
            (this[name] ?? "").IndexOf(token, StringComparison.OrdinalIgnoreCase) >= 0;

        private HTTPHeaderItem Find(string name) => _items.Find(i => Is(i, name));

        private static bool Is(HTTPHeaderItem item, string name) => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase);
    }

    public class HTTPResponseHeaders : HTTPHeaders
    {
        public int HTTPResponseCode { get; set; }

        /// <summary>The status line after the version, such as "302 Found".</summary>
        public string HTTPResponseStatus { get; set; }
    }

    /// <summary>A stream with a read buffer for header lines; writes go straight through.</summary>
    internal sealed class Conn : Stream
    {
        private readonly Stream _inner;
        private readonly byte[] _buffer = new byte[16384];
        private int _pos, _len;

        public Conn(Stream inner) { _inner = inner; }

        public string ReadLine()
        {
            var sb = new StringBuilder();
            int b;
            while ((b = ReadByte()) >= 0 && b != '\n')
                sb.Append((char)b);
            if (b < 0 && sb.Length == 0)
                return null;
            return sb.ToString().TrimEnd('\r');
        }

        public override int ReadByte()
        {
            if (_pos == _len)
            {
                _pos = 0;
                _len = Math.Max(0, _inner.Read(_buffer, 0, _buffer.Length));
                if (_len == 0) return -1;
            }
            return _buffer[_pos++];
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_pos == _len) return _inner.Read(buffer, offset, count);
            int n = Math.Min(count, _len - _pos);
            Buffer.BlockCopy(_buffer, _pos, buffer, offset, n);
            _pos += n;
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count) => _inner.Write(buffer, offset, count);
        public override void Flush() => _inner.Flush();
        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    internal static class HttpWire
    {
        internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        /// <summary>The start line and header lines of the next message; null when the peer closed first.</summary>
        public static List<string> ReadHead(Conn c)
        {
            string line;
            do
            {
                line = c.ReadLine();
                if (line == null) return null;
            } while (line.Length == 0);
            var lines = new List<string> { line };
            while (!string.IsNullOrEmpty(line = c.ReadLine()))
                lines.Add(line);
            return lines;
        }

        public static void ParseHeaders(List<string> lines, HTTPHeaders headers)
        {
            for (int i = 1; i < lines.Count; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                    headers.Add(lines[i].Substring(0, colon).Trim(), lines[i].Substring(colon + 1).Trim());
            }
        }

        public static HTTPResponseHeaders ReadResponseHead(Conn c)
        {
            var lines = ReadHead(c) ?? throw new IOException("The server closed the connection without an answer.");
            var status = lines[0].Substring(lines[0].IndexOf(' ') + 1);
            var headers = new HTTPResponseHeaders { HTTPResponseStatus = status, HTTPResponseCode = int.Parse(status.Split(' ')[0]) };
            ParseHeaders(lines, headers);
            return headers;
        }

        public static void WriteHead(Stream s, string startLine, HTTPHeaders headers)
        {
            var sb = new StringBuilder(startLine).Append("\r\n");
            foreach (var h in headers)
                sb.Append(h.Name).Append(": ").Append(h.Value).Append("\r\n");
            var bytes = Latin1.GetBytes(sb.Append("\r\n").ToString());
            s.Write(bytes, 0, bytes.Length);
        }

        public static bool IsChunked(HTTPHeaders h) => h.Has("Transfer-Encoding", "chunked");

        public static bool ResponseHasBody(string method, int code) =>
            !string.Equals(method, "HEAD", StringComparison.OrdinalIgnoreCase) && code >= 200 && code != 204 && code != 304;

        /// <summary>
        /// Copies a message body framed by chunks or Content-Length, or else (toEnd) everything up to the close.
        /// keepFraming copies the chunk lines too; without it the chunks' data alone is written.
        /// </summary>
        public static void CopyBody(Conn src, Stream sink, HTTPHeaders h, bool toEnd, bool keepFraming)
        {
            if (IsChunked(h))
            {
                while (true)
                {
                    var line = src.ReadLine() ?? throw new IOException("The chunked body ended early.");
                    if (keepFraming) WriteLine(sink, line);
                    int semi = line.IndexOf(';');
                    long size = Convert.ToInt64((semi < 0 ? line : line.Substring(0, semi)).Trim(), 16);
                    if (size == 0)
                    {
                        do
                        {
                            line = src.ReadLine() ?? "";
                            if (keepFraming) WriteLine(sink, line);
                        } while (line.Length > 0);
                        return;
                    }
                    CopyBytes(src, sink, size);
                    src.ReadLine();
                    if (keepFraming) WriteLine(sink, "");
                }
            }
            var length = h["Content-Length"];
            if (length != null)
                CopyBytes(src, sink, long.Parse(length.Trim()));
            else if (toEnd)
                src.CopyTo(sink);
        }

        public static byte[] Dechunk(byte[] body)
        {
            var h = new HTTPHeaders();
            h["Transfer-Encoding"] = "chunked";
            var sink = new MemoryStream();
            CopyBody(new Conn(new MemoryStream(body)), sink, h, false, false);
            return sink.ToArray();
        }

        private static void CopyBytes(Stream src, Stream sink, long count)
        {
            var buffer = new byte[16384];
            while (count > 0)
            {
                int n = src.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
                if (n <= 0) throw new IOException("The connection closed before the body's end.");
                sink.Write(buffer, 0, n);
                count -= n;
            }
        }

        private static void WriteLine(Stream s, string line)
        {
            var bytes = Latin1.GetBytes(line + "\r\n");
            s.Write(bytes, 0, bytes.Length);
        }
    }
}
