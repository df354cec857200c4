// Stand-in for Microsoft.Owin (not served here): one request's context as the host hands it to the middleware.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using Microsoft.Owin.Security;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        OwinRequest Request { get; }

        OwinResponse Response { get; }

        IAuthenticationManager Authentication { get; }

        IDictionary<string, object> Environment { get; }

        /// <summary>The value stored under <paramref name="key"/>, or default(T).</summary>
        T Get<T>(string key);

        IOwinContext Set<T>(string key, T value);
    }

    public class OwinContext : IOwinContext
    {
        public OwinContext(OwinRequest request, OwinResponse response)
        {
            Request = request;
            Response = response;
            Authentication = new AuthenticationManager(this);
        }

        public OwinRequest Request { get; }

        public OwinResponse Response { get; }

        public IAuthenticationManager Authentication { get; }

        public IDictionary<string, object> Environment { get; } = new Dictionary<string, object>();

        public T Get<T>(string key)
        {
            object value;
            return Environment.TryGetValue(key, out value) ? (T)value : default(T);
        }

        public IOwinContext Set<T>(string key, T value)
        {
            Environment[key] = value;
            return this;
        }
    }

    public class OwinRequest
    {
        public string Method { get; set; } = "GET";

        public string Scheme { get; set; } = "http";

        /// <summary>Host name and port, as in the Host header.</summary>
        public string Host { get; set; }

        /// <summary>The application's path ("" at the root), then the path within it.</summary>
        public string PathBase { get; set; } = "";

        public string Path { get; set; } = "/";

        /// <summary>The query string without its leading "?".</summary>
        public string QueryString { get; set; } = "";

        public Uri Uri => new Uri(Scheme + "://" + Host + PathBase + Path + (QueryString.Length > 0 ? "?" + QueryString : ""));

        public bool IsSecure => string.Equals(Scheme, "https", StringComparison.OrdinalIgnoreCase);

        public string RemoteIpAddress { get; set; }

        public HeaderDictionary Headers { get; } = new HeaderDictionary();

        public IDictionary<string, string> Cookies { get; } = new Dictionary<string, string>();

        public Stream Body { get; set; } = Stream.Null;

        /// <summary>The request's principal; a host keeps it in its own request (System.Web: HttpContext.User).</summary>
        public virtual IPrincipal User { get; set; }
    }

    public class OwinResponse
    {
        private List<Action> _sendingHeaders = new List<Action>();

        public int StatusCode { get; set; } = 200;

        public HeaderDictionary Headers { get; } = new HeaderDictionary();

        public string ContentType
        {
            get { return Headers["Content-Type"]; }
            set { Headers["Content-Type"] = value; }
        }

        public Stream Body { get; set; } = Stream.Null;

        public void Redirect(string location)
        {
            StatusCode = 302;
            Headers["Location"] = location;
        }

        /// <summary>Runs <paramref name="callback"/> just before the status and headers go out.</summary>
        public void OnSendingHeaders(Action callback)
        {
            _sendingHeaders.Add(callback);
        }

        /// <summary>Called by the host once, before it sends the status and headers.</summary>
        public void SendingHeaders()
        {
            var callbacks = _sendingHeaders;
            _sendingHeaders = new List<Action>();
            // The last registered (innermost middleware) runs first.
            for (var i = callbacks.Count - 1; i >= 0; i--)
                callbacks[i]();
        }
    }

    /// <summary>Header names are case-insensitive; the indexer joins several values with commas.</summary>
    public class HeaderDictionary : Dictionary<string, string[]>
    {
        public HeaderDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public new string this[string key]
        {
            get { string[] values; return TryGetValue(key, out values) ? string.Join(",", values) : null; }
            set { base[key] = new[] { value }; }
        }

        public void Append(string key, string value)
        {
            string[] values;
            base[key] = TryGetValue(key, out values) ? values.Concat(new[] { value }).ToArray() : new[] { value };
        }
    }
}
