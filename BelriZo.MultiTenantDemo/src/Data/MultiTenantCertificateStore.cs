using System.Security.Cryptography.X509Certificates;
using BelriZo.Business;
using BelriZo.Proxy.Certificates;
using MelveTec;
using Org.BouncyCastle.Crypto;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace BelriZo.MultiTenantDemo.Data
{
    /// <summary>
    /// The proxies' root certificate, one for all tenants, kept in the demo's certificate database.
    /// </summary>
    public class MultiTenantCertificateStore : IRootCertificateStore
    {
        /// <summary>
        /// Each call wraps the inner store in a scope on the certificate engine, which stays null
        /// until StartCertificateDb has run.
        /// </summary>
        private readonly RootCertificateStore _rootCertificateStore;
        private readonly IMultiTenantDatabase _multiTenantDatabase;

        /// <summary>
        /// The inner store is built once, over the proxy business layer passed in, and shared by
        /// every call.
        /// </summary>
        public MultiTenantCertificateStore(IProxyBusinessLayer proxyBusinessLayer, IMultiTenantDatabase multiTenantDatabase)
        {
            _rootCertificateStore = new RootCertificateStore(proxyBusinessLayer);
            _multiTenantDatabase = multiTenantDatabase;
        }

        public bool LoadRootCertificate(out X509Certificate rootCert, out AsymmetricKeyParameter rootKey)
        {
            using (NewScope())
            {
                return _rootCertificateStore.LoadRootCertificate(out rootCert, out rootKey);
            }
        }

        public X509Certificate2 LoadAsDotNetCertificate()
        {
            using (NewScope())
            {
                return _rootCertificateStore.LoadAsDotNetCertificate();
            }
        }

        public void SaveRootCertificate(X509Certificate rootCert, AsymmetricKeyParameter rootKey)
        {
            using (NewScope())
            {
                _rootCertificateStore.SaveRootCertificate(rootCert, rootKey);
            }
        }

        private DataScope NewScope()
        {
            return new DataScope(RepoSource.New(_multiTenantDatabase.CertificateEngine));
        }
    }
}
