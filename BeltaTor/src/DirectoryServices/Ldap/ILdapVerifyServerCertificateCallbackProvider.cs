/*
 * Supplies a custom callback that checks the server certificate on a secure LDAP connection.
 */
using System.DirectoryServices.Protocols;

namespace BeltaTor.DirectoryServices.Ldap
{
    public interface ILdapVerifyServerCertificateCallbackProvider
    {
        VerifyServerCertificateCallback CustomVerifyServerCertificateCallback();
    }
}
