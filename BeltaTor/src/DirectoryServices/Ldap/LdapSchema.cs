/*
 * Sets defaults for a generic LDAP directory: users are person entries, groups are groupOfNames
 * with nested lookup enabled, passwords go in plain text to userPassword, and application fields
 * map to standard LDAP attributes.
 */
namespace BeltaTor.DirectoryServices.Ldap
{
    public class LdapSchema : LdapSchemaBase
    {
        public LdapSchema()
        {
            UserObjectClass = "person";
            GroupObjectClass = "groupOfNames";
            GetNestedGroups = true;

            PasswordField = "userPassword";
            PasswordSendFormat = DirectoryPasswordFormat.PlainText;

            // entryUUID stays stable when an entry is renamed, unlike its distinguished name.
            FieldMappings.UniqueDirectoryId = "entryUUID";
            FieldMappings.UserName = "uid";
            FieldMappings.DisplayName = "cn";
            FieldMappings.Email = "mail";
            FieldMappings.Phone = "telephoneNumber";
            FieldMappings.GroupName = "cn";
        }
    }
}
