/*
 * Starting values for an OpenLDAP directory. Every constant matches the one of the same name in
 * LdapDefaults, so a change meant for both types must be made in both classes.
 */
namespace BeltaTor.DirectoryServices.OpenLdap
{
    internal static class OpenLdapDefaults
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
        public const int Port = 636;
        public const bool UseSSL = true;
        public const DirectoryAuthType AuthType = DirectoryAuthType.Basic;
        public const DirectorySyncStatus SyncFields = DirectorySyncStatus.Automatic;
        public const DirectorySyncStatus SyncGroups = DirectorySyncStatus.Automatic;
    }
}
