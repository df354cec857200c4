/*
 * Validates OpenLdap directory settings with the shared LDAP validation, under the same "OpenLdap"
 * identifier the connection provider uses.
 */
namespace BeltaTor.DirectoryServices.OpenLdap
{
    public class OpenLdapDirectoryValidator : Ldap.LdapDirectoryValidatorBase
    {
        public OpenLdapDirectoryValidator(IDirectorySchemaSerializer directorySchemaSerializer)
            : base(directorySchemaSerializer)
        {
        }

        public override string Identifier
        {
            get { return "OpenLdap"; }
        }
    }
}
