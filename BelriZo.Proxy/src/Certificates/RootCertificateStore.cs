/*
 * Persists one proxy root certificate and its private key through the business layer, using
 * CertificateEncoder to convert between BouncyCastle objects and the strings the stored record
 * holds. Loading signals a missing record by returning false with null outputs rather than
 * throwing. The .NET conversion builds on that load and returns null when nothing is stored.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using BelriZo.Business;
using Pleasant.Logging;
using System.Security.Cryptography.X509Certificates;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace BelriZo.Proxy.Certificates
{
    public class RootCertificateStore : IRootCertificateStore
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        private readonly IProxyBusinessLayer _proxyBusinessLayer;

        public RootCertificateStore(IProxyBusinessLayer proxyBusinessLayer)
        {
            _proxyBusinessLayer = proxyBusinessLayer;
        }

        public bool LoadRootCertificate(out X509Certificate rootCert, out AsymmetricKeyParameter rootKey)
        {
            // Outputs are cleared first because out parameters must be assigned on every path, so
            // callers get nulls when no record exists.
            rootCert = null;
            rootKey = null;

            ProxyRootCertificate certificate = _proxyBusinessLayer.ReadRootCertificate();
            if (certificate != null)
            {
                rootCert = CertificateEncoder.DecodeCert(certificate.Certificate);
                rootKey = CertificateEncoder.DecodeKey(certificate.Key);
                Log.Debug("Loading SSO Root Certificate from database.");
                return true;
            }

            return false;
        }

        public void SaveRootCertificate(X509Certificate rootCert, AsymmetricKeyParameter rootKey)
        {
            string cert = CertificateEncoder.EncodeCert(rootCert);
            string key = CertificateEncoder.EncodeKey(rootKey);
            ProxyRootCertificate certificate = 
                new ProxyRootCertificate
                {
                    Certificate = cert, 
                    Key = key
                };

            // The debug message comes after the create call, so it is written only if creation
            // returns without throwing.
            _proxyBusinessLayer.CreateRootCertificate(certificate);
            Log.Debug("Saving SSO Root Certificate to database.");
        }

        public X509Certificate2 LoadAsDotNetCertificate()
        {
            X509Certificate rootCert;
            AsymmetricKeyParameter rootKey;

            if (!LoadRootCertificate(out rootCert, out rootKey))
            {
                return null;
            }

            // Only the certificate is converted; the loaded key is not passed to the conversion
            // here.
            return BCCertMaker.ConvertBCCertToDotNetCert(rootCert);
        }
    }
}
