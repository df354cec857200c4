// Stand-in for CodePlex.Tools.HttpSysConfig (not served here): one SSL certificate binding of an endpoint.
using System;
using System.ComponentModel;
using System.Net;

namespace CodePlex.Tools.HttpSysConfig
{
    [Flags]
    public enum HTTP_SERVICE_CONFIG_SSL_CLIENT_CERT_CHECK
    {
    }

    [Flags]
    public enum HTTP_SERVICE_CONFIG_SSL_FLAG
    {
    }

    public class HttpConfigSslEntry
    {
        /// <param name="certificateHash">The certificate's thumbprint, in hex.</param>
        public HttpConfigSslEntry(IPEndPoint endPoint, string certificateHash, Guid appId, string certificateStoreName,
            HTTP_SERVICE_CONFIG_SSL_CLIENT_CERT_CHECK clientCertCheckMode, TimeSpan revocationFreshnessTime,
            TimeSpan revocationUrlRetrievalTimeout, string sslCtlIdentifier, string sslCtlStoreName,
            HTTP_SERVICE_CONFIG_SSL_FLAG flags)
        {
            EndPoint = endPoint;
            SslHash = new byte[certificateHash.Length / 2];
            for (var i = 0; i < SslHash.Length; i++)
                SslHash[i] = Convert.ToByte(certificateHash.Substring(2 * i, 2), 16);
        }

        public IPEndPoint EndPoint { get; private set; }

        /// <summary>The certificate's thumbprint bytes.</summary>
        public byte[] SslHash { get; private set; }

        /// <summary>Adds the binding; an endpoint holds one binding, as in http.sys.</summary>
        public void Create()
        {
            lock (HttpConfigSsl.Bindings)
            {
                if (HttpConfigSsl.Bindings.Exists(b => b.EndPoint.Equals(EndPoint)))
                    throw new Win32Exception(183, "Cannot create a file when that file already exists");
                HttpConfigSsl.Bindings.Add(this);
            }
        }

        /// <summary>Removes the endpoint's binding.</summary>
        public void Delete()
        {
            lock (HttpConfigSsl.Bindings)
                HttpConfigSsl.Bindings.RemoveAll(b => b.EndPoint.Equals(EndPoint));
        }
    }
}
