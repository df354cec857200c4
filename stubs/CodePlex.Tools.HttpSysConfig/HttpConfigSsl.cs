// Stand-in for CodePlex.Tools.HttpSysConfig (not served here): http.sys is Windows-only, so the SSL bindings are kept
// in this process's own list, which Create and Delete edit.
using System.Collections;
using System.Collections.Generic;

namespace CodePlex.Tools.HttpSysConfig
{
    /// <summary>The SSL certificate bindings, one entry per endpoint.</summary>
    public class HttpConfigSsl : IEnumerable<HttpConfigSslEntry>
    {
        internal static readonly List<HttpConfigSslEntry> Bindings = new List<HttpConfigSslEntry>();

        private readonly List<HttpConfigSslEntry> _entries;

        private HttpConfigSsl(List<HttpConfigSslEntry> entries)
        {
            _entries = entries;
        }

        /// <summary>The bindings as they stand now.</summary>
        public static HttpConfigSsl GetHttpSslConfig()
        {
            lock (Bindings)
                return new HttpConfigSsl(new List<HttpConfigSslEntry>(Bindings));
        }

        public IEnumerator<HttpConfigSslEntry> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
