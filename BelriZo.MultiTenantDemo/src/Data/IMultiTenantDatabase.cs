/*
 * Exposes two database engines and two start methods, Start and StartCertificateDb.
 */
using MelveTec;

namespace BelriZo.MultiTenantDemo.Data
{
    public interface IMultiTenantDatabase
    {
        void Start();
        void StartCertificateDb();
        DatabaseEngine MultiTenantEngine { get; }
        DatabaseEngine CertificateEngine { get; }
    }
}
