/*
 * Supplies fixed certificate-authority naming values, a root common name, an organization and an
 * organizational unit, all set in the constructor and read-only to callers.
 */
namespace BelriZo.Proxy.Certificates
{
    public class CertificateAuthorityInfo : ICertificateAuthorityInfo
    {
        public string RootCN { get; private set; }
        public string CertO { get; private set; }
        public string CertOU { get; private set; }

        public CertificateAuthorityInfo()
        {
            RootCN = "Example Vendor Password Manager CA";
            CertO = "Example Vendor";
            CertOU = "http://www.vendor.example";
        }
    }
}
