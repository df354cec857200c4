/*
 * Concrete lazy-loaded record of root certificate text together with its provisioning date.
 */
namespace BelriZo.Business.Data
{
    [global::Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public class ProxyRootCertificate : ProxyRootCertificateBase
    {
        public ProxyRootCertificate()
        {
        }
    }
}
