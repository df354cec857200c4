/*
 * Holds the starting values for an Active Directory connection: the attribute names used to find
 * users and groups, plain LDAP on port 389 without SSL, Negotiate authentication, and automatic
 * syncing of both fields and groups.
 */
namespace BeltaTor.DirectoryServices.ActiveDirectory
{
    internal static class ActiveDirectoryDefaults
    {
        public const string DirectoryObjectIdFieldName = "objectGUID";
        public const string UserNameFieldName = "sAMAccountName";
        public const string DisplayNameFieldName = "cn";
        public const string EmailFieldName = "mail";
        public const string PhoneFieldName = "telephoneNumber";
        public const string PasswordFieldName = "unicodePwd";
        public const string UserObjectClassFieldName = "person";
        public const string GroupObjectClassFieldName = "group";
        public const string GroupNameFieldName = "name";
        /// <summary>
        /// Unlike the bare attribute names above, this is an attribute followed by an
        /// extensible-match rule and a trailing colon, so it is only the front part of a filter
        /// term.
        /// </summary>
        public const string UserAccountControlParam = "UserAccountControl:1.2.840.113556.1.4.803:";
        public const int Port = 389;
        public const bool UseSSL = false;
        public const DirectoryAuthType AuthType = DirectoryAuthType.Negotiate;
        public const DirectorySyncStatus SyncFields = DirectorySyncStatus.Automatic;
        public const DirectorySyncStatus SyncGroups = DirectorySyncStatus.Automatic;
    }
}
