/*
 * Supplies the fixed root common name, organization and organizational unit that the proxy host
 * passes to its certificate maker when it builds certificates.
 */
using BelriZo.Proxy.Certificates;

namespace BelriZo.MultiTenantDemo
{
    public class MultiTenantCertificateAuthorityInfo : ICertificateAuthorityInfo
    {
        public string RootCN { get; private set; }

        public string CertO { get; private set; }

        public string CertOU { get; private set; }

        public MultiTenantCertificateAuthorityInfo()
        {
            RootCN = "Password Demo CA";
            CertO = "Sample Vendor";
            CertOU = "http://www.passworddemo.example";
        }
    }
}
