/*
 * Supplies an LDAP server certificate check that accepts a certificate whenever an X509Chain
 * builds for it under the default chain policy; the connection argument is not consulted.
 */
using System.DirectoryServices.Protocols;
using System.Security.Cryptography.X509Certificates;

namespace BeltaTor.DirectoryServices.Ldap
{
    public class PermissiveVerifyServerCertificateCallbackProvider : ILdapVerifyServerCertificateCallbackProvider
    {
        public virtual VerifyServerCertificateCallback CustomVerifyServerCertificateCallback()
        {
            // Builds a new chain on each call; the method is virtual so subclasses can return a
            // different callback.
            return new VerifyServerCertificateCallback((connection, certificate) =>
            {
                var chain = new X509Chain();
                return chain.Build(new X509Certificate2(certificate));
            });
        }
    }
}
