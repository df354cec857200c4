/*
 * Starting values for a generic LDAP directory: entryUUID and uid for identity, groupOfNames for
 * groups, SSL on port 636 and Basic authentication. This differs from the Active Directory
 * defaults of port 389, no SSL and Negotiate.
 */
namespace BeltaTor.DirectoryServices.Ldap
{
    internal static class LdapDefaults
    {
        public const string DirectoryObjectIdFieldName = "entryUUID";
        public const string UserNameFieldName = "uid";
        public const string DisplayNameFieldName = "cn";
        public const string EmailFieldName = "mail";
        public const string PhoneFieldName = "telephoneNumber";
        public const string PasswordFieldName = "userPassword";
        public const string UserObjectClassFieldName = "person";
        public const string GroupObjectClassFieldName = "groupOfNames";
        public const string GroupNameFieldName = "cn";
        /// <summary>
        /// Port 636 goes with UseSSL being true; changing one without the other gives a mismatched
        /// default.
        /// </summary>
        public const int Port = 636;
        public const bool UseSSL = true;
        public const DirectoryAuthType AuthType = DirectoryAuthType.Basic;
        public const DirectorySyncStatus SyncFields = DirectorySyncStatus.Automatic;
        public const DirectorySyncStatus SyncGroups = DirectorySyncStatus.Automatic;
    }
}
